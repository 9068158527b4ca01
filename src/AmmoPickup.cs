/*
 * Tops up the player's seed ammo in Control_Inventory when an object named "PlayerBody" enters
 * this trigger, then plays pickupSound at this spot and destroys the pickup. It does nothing while
 * ammo is already at maxSeeds. Start must find the inventory before any trigger arrives.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class AmmoPickup : MonoBehaviour
{
    public Control_Inventory conIn;

    public AudioClip pickupSound;    // Start is called before the first frame update
    void Start()
    {
        conIn = FindObjectOfType<Control_Inventory>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "PlayerBody" && conIn.GetAmmo() < conIn.maxSeeds)
        {
            // Within 5 of the cap, ammo is set to the cap so it never goes over, e.g. maxSeeds 20
            // and ammo 17 gives 20, not 22.
            if (conIn.GetAmmo() >= conIn.maxSeeds - 5) //Fill to max
            {
                AudioSource.PlayClipAtPoint(pickupSound, transform.position);
                conIn.SetAmmo(conIn.maxSeeds);
                Destroy(gameObject);
            }
            else if (conIn.GetAmmo() >= 15 && conIn.GetAmmo() < 20 && conIn.maxSeeds == 20)
            {
                AudioSource.PlayClipAtPoint(pickupSound, transform.position);
                conIn.SetAmmo(20);
                Destroy(gameObject);
            }
            else //Add 5
            {
                // Otherwise 5 seeds are added, e.g. ammo 8 of 20 becomes 13.
                AudioSource.PlayClipAtPoint(pickupSound, transform.position);
                conIn.AddAmmo(5); 
                Destroy(gameObject);
            }
        }
    }
}
