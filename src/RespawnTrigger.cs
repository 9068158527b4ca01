/*
 * When the player enters, it turns off the assigned CharacterController, moves it to teleportPoint
 * and calls player.Damaged(1, 1.0f). The controller is turned back on when a collider leaves the
 * trigger.
 */
using UnityEngine;

public class RespawnTrigger : MonoBehaviour
{
    public Entity_Player player;

    public GameObject teleportPoint;

    public CharacterController playerController;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Entity_Player>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Entity_Player>())
        {
            // An enabled CharacterController can override a direct position change, so it is
            // turned off before the move.
            playerController.enabled = false;
            playerController.transform.position = teleportPoint.transform.position;
            player.Damaged(1, 1.0f);
        }

    }

    private void OnTriggerExit(Collider other)
    {
        // Runs for any collider that exits, not just the player.
        playerController.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
