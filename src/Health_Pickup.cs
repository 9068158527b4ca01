/*
 * A health pickup that adds four to the player's curHearts when an object named PlayerBody touches
 * it, and only if curHearts is below the cap.
 */
using UnityEngine;

public class Health_Pickup : MonoBehaviour
{


    public Entity_Player enPlay;
    public AudioClip pickupSound;

    // Start is called before the first frame update
    void Start()
    {
        enPlay = FindObjectOfType<Entity_Player>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void OnTriggerEnter(Collider other)
    {
        // The cap is maxHearts*4. For example, with maxHearts 3 the cap is 12, and from 10 the
        // pickup gives 14, which is clamped to 12 before the pickup is destroyed.
        if (enPlay.myStats.curHearts < enPlay.myStats.maxHearts*4 && other.gameObject.name == "PlayerBody")
        {
            AudioSource.PlayClipAtPoint(pickupSound, transform.position);
            enPlay.myStats.curHearts+=4;
            if (enPlay.myStats.curHearts > enPlay.myStats.maxHearts*4)
            {
                enPlay.myStats.curHearts = enPlay.myStats.maxHearts*4;
            }
            Destroy(gameObject);
        }
    }
}
