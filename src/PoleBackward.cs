/*
 * Sets inBackwardTrigger while the player is inside this trigger. Entering clears the paired
 * forward flag, so the latest trigger entered is the only one set.
 */
using UnityEngine;

public class PoleBackward : MonoBehaviour
{
    public bool inBackwardTrigger = false;
    public PoleForward forward;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Control_Player>())
        {
            inBackwardTrigger = true;
            forward.inForwardTrigger = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.GetComponent<Control_Player>())
        {
            inBackwardTrigger = false;
        }
    }
}
