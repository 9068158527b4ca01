/*
 * Tracks in the public inThisTrigger flag whether a collider named exactly PlayerController is
 * inside this trigger.
 */
using UnityEngine;

public class RotateToFace : MonoBehaviour
{
    public bool inThisTrigger = false;
    public Pushable pushable;
    

    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "PlayerController")
            inThisTrigger = true;


    }

    private void OnTriggerExit(Collider other)
    {
        if (other.name == "PlayerController")
            inThisTrigger = false;


    }
}
