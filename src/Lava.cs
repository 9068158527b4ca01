using UnityEngine;

/// <summary>
/// Damages the player every physics step they stay inside the trigger.
/// </summary>
public class Lava : MonoBehaviour
{   
    public Entity_Player enPlay;
    private AudioSource lavaSound;

    // Start is called before the first frame update
    void Start()
    {
        enPlay = FindObjectOfType<Entity_Player>();

        lavaSound = GetComponent<AudioSource>();

        if (lavaSound != null)
            lavaSound.Play();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnTriggerStay(Collider col)
    {
        if (col.gameObject == enPlay.gameObject)
        {
            // One damage per stay callback, so damage scales with time inside.
            enPlay.eDamaged(1);
        }
    }
}
