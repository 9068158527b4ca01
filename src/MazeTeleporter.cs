/*
 * Moves the player to teleportLocation when they enter this trigger, and plays a sound if this
 * teleporter carries a Correct component.
 */
using UnityEngine;

public class MazeTeleporter : MonoBehaviour
{
    private GameObject player;
    public GameObject teleportLocation;
    private AudioSource correctSound;


    void Start() {
        correctSound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        player = other.gameObject;
        if (other.GetComponentInChildren<Control_Player>())
        {
            // An enabled CharacterController would override a direct position change, so it is
            // switched off around the move.
            player.GetComponent<CharacterController>().enabled = false;
            player.transform.position = teleportLocation.transform.position;
            player.GetComponent<CharacterController>().enabled = true;
            if(GetComponent<Correct>())
            {
                correctSound.Play();
            }
        }
    }
}
