using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Sits beside Camera_Rotate. Switches between the first-person slingshot view and the third-person
/// view, and turns the camera to the airship at the end of a level. The shot keys raise the
/// slingshot while it is put away and nothing is locked on.
/// </summary>
public class Camera_Perspectives : MonoBehaviour
{
    public bool isZlock = false;
    public bool isFirstPerson = false;
    public float sensitivity = 1f;
    /// <summary>
    /// Degrees per second at full stick and a sensitivity of 1.
    /// </summary>
    public float turnSpeed = 90f;
    public float eyeHeight = 0.6f;
    private Transform endTarget;
    private Slingshot sling;
    private Transform player;
    private Camera_Rotate camRot;
    private Quaternion view;

    // Start is called before the first frame update
    void Start()
    {
        sling = GetComponentInChildren<Slingshot>(true);
        player = FindObjectOfType<Control_Player>().transform;
        camRot = GetComponent<Camera_Rotate>();
    }

    // Update is called once per frame
    void Update()
    {
        if (endTarget != null)
        {
            transform.LookAt(endTarget);
        }
        // Camera_Rotate is off while a menu or a pop-up is open, or the camera looks at something.
        else if (camRot.enabled && isFirstPerson)
        {
            Gamepad gamepad = Gamepad.current;
            if (gamepad != null)
            {
                float rate = turnSpeed * sensitivity * Time.deltaTime;
                view = Quaternion.Euler(0f, gamepad.rightStick.x.ReadValue() * rate, 0f) * view * Quaternion.Euler(-gamepad.rightStick.y.ReadValue() * rate, 0f, 0f);
            }
            transform.position = player.position + Vector3.up * eyeHeight;
            transform.rotation = view;
        }
        else if (camRot.enabled && sling != null && !sling.gameObject.activeSelf && !isZlock && (SingleShotPressed() || TripleShotPressed()))
        {
            StartFirst();
        }
    }

    // The keys that Slingshot fires a single shot with; Control_Zlock fires the ZSling with them too.
    public static bool SingleShotPressed()
    {
        Gamepad gamepad = Gamepad.current;
        return Keyboard.current.numpad5Key.wasPressedThisFrame || (gamepad != null && (gamepad.dpad.right.wasPressedThisFrame || gamepad.rightTrigger.wasPressedThisFrame));
    }

    // The keys that Slingshot fires a triple shot with.
    public static bool TripleShotPressed()
    {
        Gamepad gamepad = Gamepad.current;
        return Keyboard.current.numpad6Key.wasPressedThisFrame || (gamepad != null && gamepad.dpad.down.wasPressedThisFrame);
    }

    public float GetSensitivity()
    {
        return sensitivity;
    }

    public void SetSensitivity(float s)
    {
        sensitivity = s;
    }

    // Looks out from the player's eyes the way the player faces, with the slingshot raised.
    private void StartFirst()
    {
        isFirstPerson = true;
        view = player.rotation;
        sling.gameObject.SetActive(true);
        sling.GetComponent<Animator>().SetBool("isReady", true);
    }

    // Puts the slingshot away and goes back behind the player.
    public void StartThird()
    {
        isFirstPerson = false;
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
