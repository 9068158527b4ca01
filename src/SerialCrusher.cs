/*
 * Kills the player when this trigger touches the GameObject carrying SerialCrusherSensor under the
 * player, but only while Control_Player reports the player on the ground; a contact in midair is
 * logged and ignored.
 */
using UnityEngine;

public class SerialCrusher : MonoBehaviour
{
    private GameObject playerHead;

    private Control_Player playercntl;
    private Entity_Player playerENT;

    // Start is called before the first frame update
    void Start()
    {
        playerENT = FindObjectOfType<Entity_Player>();
        playercntl = playerENT.GetComponent<Control_Player>();
        // The sensor is looked up among the first Entity_Player's children.
        playerHead = playerENT.GetComponentInChildren<SerialCrusherSensor>().gameObject;

        Debug.Log("playerHead is " + playerHead.name);
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("SerialCrusher detected " + other.gameObject.name);

        // Other player colliders and any other objects are only logged.
        if (other.gameObject == playerHead)
        {
            Debug.Log("playerHead detected");
            if (playercntl.AmIOnGround())
            {
                Debug.Log("onGround was true");
                playerENT.myStats.curHearts = 0;
                playerENT.Die();
            }
            else
            {
                Debug.Log("Player is not on ground");
                return;
            }
        }
    }
}
