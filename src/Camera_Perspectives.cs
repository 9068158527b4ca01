using UnityEngine;

/// <summary>
/// Sits beside Camera_Rotate. Switches between the first-person slingshot view and the third-person
/// view, and turns the camera to the airship at the end of a level.
/// </summary>
public class Camera_Perspectives : MonoBehaviour
{
    public bool isZlock = false;
    public float sensitivity = 1f;
    private Transform endTarget;

    // Update is called once per frame
    void Update()
    {
        if (endTarget != null)
        {
            transform.LookAt(endTarget);
        }
    }

    public float GetSensitivity()
    {
        return sensitivity;
    }

    public void SetSensitivity(float s)
    {
        sensitivity = s;
    }

    // Puts the slingshot away and goes back behind the player.
    public void StartThird()
    {
        Slingshot sling = GetComponentInChildren<Slingshot>();
        if (sling != null)
        {
            sling.gameObject.SetActive(false);
        }
        GetComponent<Camera_Rotate>().PlayerLook();
    }

    // The camera stops following the player and keeps looking at the target.
    public void StartEndSequence(GameObject target)
    {
        GetComponent<Camera_Rotate>().enabled = false;
        endTarget = target.transform;
    }

    public void StartEndSequence(GameObject target, Transform camPos)
    {
        transform.position = camPos.position;
        StartEndSequence(target);
    }
}
