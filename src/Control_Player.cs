using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

/// <summary>
/// The player's controller. It walks the player by W, A, S, D or the left stick relative to the
/// camera, starts a sword swing, and keeps the player on the ground through the
/// CharacterController. Its Start is where the player arrives in a scene: back at the save after a
/// checkpoint reload, or recorded as the start of a new level.
/// </summary>
public class Control_Player : MonoBehaviour
{
    public bool onGround = false;
    public bool busy = false;
    public bool stunned = false;
    public bool zLocked = false;
    public AudioSource a1; // sword swing sound
    public float fallSpeed = 10f;
    public float walkSpeed = 5f;
    private CharacterController controller;
    private Control_Actions actions;
    private Camera_Perspectives camPer;
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        controller = GetComponent<CharacterController>();
        actions = GetComponent<Control_Actions>();
        camPer = FindObjectOfType<Camera_Perspectives>();
        anim = GetComponent<Animator>();
        GameMaster gm = FindObjectOfType<GameMaster>();
        if (gm.DidReset())
        {
            gm.PlayerCheckpoint(gameObject);
        }
        else if (gm.NextLevel())
        {
            gm.SaveNewLevel();
        }
    }

    // Update is called once per frame
    void Update()
    {
        Keyboard keyboard = Keyboard.current;
        Gamepad gamepad = Gamepad.current;
        float sideways = Axis(keyboard.dKey, keyboard.aKey);
        float ahead = Axis(keyboard.wKey, keyboard.sKey);
        if (gamepad != null && sideways == 0f && ahead == 0f)
        {
            sideways = gamepad.leftStick.x.ReadValue();
            ahead = gamepad.leftStick.y.ReadValue();
        }

        Vector3 walk = Vector3.zero;
        // Pushable and PushMe move the player themselves while a push runs.
        if (!busy && !stunned && !actions.isPushing && (sideways != 0f || ahead != 0f))
        {
            Vector3 forward = Camera.main.transform.forward;
            forward.y = 0f;
            forward.Normalize();
            Vector3 right = new Vector3(forward.z, 0f, -forward.x);
            walk = forward * ahead + right * sideways;
            if (walk.magnitude > 1f)
            {
                walk.Normalize();
            }
            walk *= walkSpeed;
            transform.rotation = Quaternion.LookRotation(walk);
        }
        controller.Move((walk + Vector3.down * fallSpeed) * Time.deltaTime);
        onGround = controller.isGrounded;

        // The chop animation starts from this trigger; its events then run Sword.
        if ((keyboard.numpad1Key.wasPressedThisFrame || (gamepad != null && gamepad.buttonEast.wasPressedThisFrame)) && !busy && !camPer.isFirstPerson)
        {
            anim.SetTrigger("swordChop");
        }
    }

    private static float Axis(ButtonControl positive, ButtonControl negative)
    {
        return (positive.isPressed ? 1f : 0f) - (negative.isPressed ? 1f : 0f);
    }

    public bool AmIOnGround()
    {
        return onGround;
    }

    public void NotOnGround()
    {
        onGround = false;
    }

    public void SetBusy(bool b)
    {
        busy = b;
    }

    // Called when the slingshot has been put away.
    public void SlingRevert()
    {
        FindObjectOfType<Camera_Perspectives>().StartThird();
    }
}
