using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the player something that just happened: the camera turns to this object for lookTime
/// seconds of game time, then goes back behind the player.
/// </summary>
public class LookAtThis : MonoBehaviour
{
    public float lookTime = 2f;

    public void Ready()
    {
        StartCoroutine(Look());
    }

    private IEnumerator Look()
    {
        Camera_Rotate cam = FindObjectOfType<Camera_Rotate>();
        cam.enabled = false;
        cam.transform.LookAt(transform);
        yield return new WaitForSeconds(lookTime);
        cam.enabled = true;
        cam.PlayerLook();
    }
}
