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
            // Seeds refill only when within 5 of the maximum, or when the maximum is exactly 20.
            // With a maximum of 30 and 10 left, the count stays at 10.
            if (conIn.GetAmmo() >= conIn.maxSeeds - 5)
            {
                conIn.SetAmmo(conIn.maxSeeds);
            }
            else if (conIn.maxSeeds == 20)
            {
                conIn.SetAmmo(20);
            }
        }

        if (other.gameObject.name == "PlayerBody" && conIn.GetBombs() < conIn.maxBombs) //if bomb amount is below maximum refill to maximum
        {
            // Bombs follow the same rule with a margin of 4 and a special case for a maximum of 8.
            if (conIn.GetBombs() >= conIn.maxBombs - 4)
            {
                conIn.SetBombs(conIn.maxBombs);
            }
            else if (conIn.maxBombs == 8)
            {
                conIn.SetBombs(8);
            }
        }
        // PlayClipAtPoint outlives this object, which is destroyed next. Both lines run for any
        // collider that enters, not only the player.
        AudioSource.PlayClipAtPoint(refillSound, transform.position);
        Destroy(gameObject);
                
    }

}
