/*
 * Sets inForwardTrigger while the player is inside this trigger. Entering clears the paired
 * backward flag, so the latest trigger entered is the only one set.
 */
using UnityEngine;

public class PoleForward : MonoBehaviour
{
    public bool inForwardTrigger = false;
    public PoleBackward backward;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Control_Player>())
        {
            inForwardTrigger = true;
            backward.inBackwardTrigger = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.GetComponent<Control_Player>())
        {
            inForwardTrigger = false;
        }
    }
}
