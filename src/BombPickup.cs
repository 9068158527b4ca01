/*
 * Tops up the player's bombs in Control_Inventory when an object named "PlayerBody" enters this
 * trigger, then plays pickupSound at this spot and destroys the pickup. It does nothing while
 * bombs are already at maxBombs. Start must find the inventory before any trigger arrives.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class BombPickup : MonoBehaviour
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
        if (other.gameObject.name == "PlayerBody" && conIn.GetBombs() < conIn.maxBombs)
        {
            // Within 4 of the cap, bombs are set to the cap so they never go over, e.g. maxBombs 8
            // and 5 bombs gives 8, not 9.
            if (conIn.GetBombs() >= conIn.maxBombs - 4) //Fill to max
            {
                AudioSource.PlayClipAtPoint(pickupSound, transform.position);
                conIn.SetBombs(conIn.maxBombs);
                Destroy(gameObject);
            }
            else if (conIn.GetBombs() >= 4 && conIn.GetBombs() < 8 && conIn.maxBombs == 8)
            {
                AudioSource.PlayClipAtPoint(pickupSound, transform.position);
                conIn.SetBombs(8);
                Destroy(gameObject);
            }
            else //Add 4
            {
                // Otherwise 4 bombs are added, e.g. 2 bombs become 6.
                AudioSource.PlayClipAtPoint(pickupSound, transform.position);
                conIn.AddBombs(4);
                Destroy(gameObject);
            }
        }
    }
}
