using UnityEngine;

/// <summary>
/// One-use pickup for the object named "PlayerBody". It restores hearts, seeds and bombs, then
/// destroys itself.
/// </summary>
public class RefillPlatform : MonoBehaviour
{
    public Control_Inventory conIn;
    public Entity_Player enPlay;
    public AudioClip refillSound;

    // Start is called before the first frame update
    void Start()
    {
        enPlay = FindObjectOfType<Entity_Player>();
        conIn = FindObjectOfType<Control_Inventory>();
    }

    public void OnTriggerEnter(Collider other)
    {
        if(enPlay.myStats.curHearts < enPlay.myStats.maxHearts*4 && other.gameObject.name == "PlayerBody") //if player is not at max health refill health to max
            {
                enPlay.myStats.curHearts = enPlay.myStats.maxHearts*4;
            }

        if (other.gameObject.name == "PlayerBody" && conIn.GetAmmo() < conIn.maxSeeds) //if seed amount is below maximum refill to maximum
            {
            conIn.SetAmmo(conIn.maxSeeds);
        }

        if (other.gameObject.name == "PlayerBody" && conIn.GetBombs() < conIn.maxBombs) //if bomb amount is below maximum refill to maximum
        {
            conIn.SetBombs(conIn.maxBombs);
        }
        // PlayClipAtPoint outlives this object, which is destroyed next. Only the player uses it up.
        if (other.gameObject.name == "PlayerBody")
        {
            AudioSource.PlayClipAtPoint(refillSound, transform.position);
            Destroy(gameObject);
        }
                
    }

}
