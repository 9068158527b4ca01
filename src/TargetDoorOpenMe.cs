/*
 * Opens the gate by setting the Animator bool isOpen when the player enters this trigger.
 * DoorReOpen sets isOpen back to false, and GateOpen plays the attached AudioSource.
 */
using UnityEngine;

public class TargetDoorOpenMe : MonoBehaviour
{
    Control_Actions ActBtn;
    GameObject player;

    AudioSource gateSound;
    Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        ActBtn = FindObjectOfType<Control_Actions>();
        // The player is the GameObject of the first Control_Actions found, so no other collider
        // opens the gate.
        player = ActBtn.gameObject;

        gateSound = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == player)
        {
            anim.SetBool("isOpen", true);
        }
    }

    public void DoorReOpen()
    {
        anim.SetBool("isOpen", false);
    }

    public void GateOpen()
    {
        gateSound.Play();
    }
}
