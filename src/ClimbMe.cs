using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Sits on a climbable object. While the player is inside, it reads movement each frame and either
/// asks Control_Actions to try a climb (objects with PushMe) or climbs directly (objects without).
/// </summary>
public class ClimbMe : MonoBehaviour
{
    private Gamepad gamepad = null;

    private Keyboard keyboard;

    private Control_Actions ActionButton; //Player Action script

    private Control_Player playerControl;

    private GameObject Player; //Reference to Player GameObject

    private GameObject climbableObject; //Object that this script is attached to

    private Camera_Perspectives camPer;

    //Triggers for each direction
    public GameObject forwardTrigger;
    public GameObject rightTrigger;
    public GameObject backTrigger;
    public GameObject lastActiveTrigger;
    public GameObject leftTrigger;

    private Quaternion forwardTriggerOGRotation;
    private Quaternion rightTriggerOGRotation;
    private Quaternion backTriggerOGRotation;
    private Quaternion leftTriggerOGRotation;
    public Quaternion parentRotation;
    
    //Bool that check if player is in the corresponding trigger
    bool inForwardTrigger = false;
    bool inRightTrigger = false;
    bool inBackTrigger = false;
    bool inLeftTrigger = false;

    public bool isActivated = false; //Bool that check if the climb script section is active in trigger

    public bool inTrigger = false;

    public bool isMoving = false;

    public bool rotationSet = false;

    public bool isCoroutineExecuting = false;

    public float triggerTime = 0f;

    public float animTimer = 1f;

    // Start is called before the first frame update
    void Start()
    {
        camPer = FindObjectOfType<Camera_Perspectives>();

        climbableObject = gameObject; // Get the game object that this script is attached to

        playerControl = FindObjectOfType<Control_Player>();

        ActionButton = FindObjectOfType<Control_Actions>(); //Actions script
        // Player is the object that holds Control_Actions, and every trigger check compares
        // against that object.
        Player = ActionButton.gameObject;

        Debug.Log("Action button assigned to " + ActionButton.name + " and player is " + Player.name);

        //Set locations of all directional triggers to control rotation
        forwardTriggerOGRotation = forwardTrigger.transform.rotation;
        rightTriggerOGRotation = rightTrigger.transform.rotation;
        backTriggerOGRotation = backTrigger.transform.rotation;
        leftTriggerOGRotation = leftTrigger.transform.rotation;

        // Both devices are captured once, so a gamepad connected after Start is not read. The
        // keyboard is read in both branches below, so one must be present.
        keyboard = Keyboard.current;
        gamepad = Gamepad.current;

    }

    // Update is called once per frame
    void Update()
    {
        if (gamepad != null)
        {
            TriggerCheck();
            if (inTrigger) triggerTime += Time.deltaTime;

            // W, or left stick y (forward) above the 0.1 dead zone, counts as moving.
            if (keyboard.wKey.isPressed || gamepad.leftStick.y.ReadValue() > 0.1f) isMoving = true;
            else isMoving = false;
        }
        else
        {
            TriggerCheck();
            if (inTrigger) triggerTime += Time.deltaTime;

            if (keyboard.wKey.isPressed) isMoving = true;
            else isMoving = false;
        }
    }

    private void OnTriggerEnter(Collider other) //Activate platforms trigger bool (Object that PlatformTrigger is attached to)
    {
        {
            if (other.gameObject == Player)
            {
                inTrigger = true;
            }
        }
    }

    public void OnTriggerStay(Collider other)
    {
        // Push objects only start a climb when grounded, with empty hands and not locked in;
        // selected is set only if TryClimb succeeds.
        if (other.gameObject == Player && isMoving && GetComponent<PushMe>() && playerControl.AmIOnGround() && !GetComponent<PushMe>().lockedIn && ActionButton.itemInHands == null) {
            if (ActionButton.TryClimb()) {
                ActionButton.selected = gameObject;
            }
        } else if (other.gameObject == Player && !isMoving) ActionButton.curPrior = 1;
        // The 0.2 s on triggerTime means the player must stay inside a moment before a plain climb
        // starts, so brushing the edge does nothing.
        if (other.gameObject == Player && isMoving && !GetComponent<PushMe>() && !playerControl.busy && !playerControl.stunned && !camPer.isZlock && triggerTime > 0.2f && playerControl.AmIOnGround() && ActionButton.itemInHands == null)
        {
            ActionButton.selected = gameObject;
            ActionButton.Climb();
        }
    }

    private void OnTriggerExit(Collider other) //Deactivate platforms trigger bool (Object that PlatformTrigger is attached to)
    {
        // Leaving zeroes triggerTime, so the 0.2 s delay restarts on the next entry.
        if (other.gameObject == Player) 
        {
            inTrigger = false;
            triggerTime = 0;
        }
        // A Climb prompt left showing when the player walks out is cleared.
        if (other.gameObject == Player && ActionButton.curState == Control_Actions.ButtonState.Climb) {
            ActionButton.ForceReadyNone();
        }
    }

    /// <summary>
    /// The directions are tested forward, right, back, left. When several report inThisTrigger, the
    /// last one wins for lastActiveTrigger and parentRotation.
    /// </summary>
    void TriggerCheck()
    {
        //Check if player left the trigger
        if (!forwardTrigger.GetComponent<RotateToFace>().inThisTrigger) inForwardTrigger = false;
        if (!rightTrigger.GetComponent<RotateToFace>().inThisTrigger) inRightTrigger = false;
        if (!backTrigger.GetComponent<RotateToFace>().inThisTrigger) inBackTrigger = false;
        if (!leftTrigger.GetComponent<RotateToFace>().inThisTrigger) inLeftTrigger = false;

        if (forwardTrigger.GetComponent<RotateToFace>().inThisTrigger) //Check where the player entered the platform trigger and respond accordingly 
        {
            inForwardTrigger = true;
            lastActiveTrigger = forwardTrigger;
            parentRotation = forwardTriggerOGRotation;
        }
        if (rightTrigger.GetComponent<RotateToFace>().inThisTrigger)
        {
            inRightTrigger = true;
            lastActiveTrigger = rightTrigger;

            parentRotation = rightTriggerOGRotation;
        }
        if (backTrigger.GetComponent<RotateToFace>().inThisTrigger)
        {
            inBackTrigger = true;
            lastActiveTrigger = backTrigger;


            parentRotation = backTriggerOGRotation;
        }
        if (leftTrigger.GetComponent<RotateToFace>().inThisTrigger)
        {
            inLeftTrigger = true;
            lastActiveTrigger = leftTrigger;

            parentRotation = leftTriggerOGRotation;
        }

        //Locking code below

        if (forwardTrigger.GetComponent<RotateToFace>().inThisTrigger == true && isActivated == true && rotationSet == false)
        {
            Player.transform.rotation = forwardTriggerOGRotation;
            rotationSet = true;
        }
        if (rightTrigger.GetComponent<RotateToFace>().inThisTrigger == true && isActivated == true && rotationSet == false)
        {
            Player.transform.rotation = rightTriggerOGRotation;
            rotationSet = true;
        }
        if (backTrigger.GetComponent<RotateToFace>().inThisTrigger == true && isActivated == true && rotationSet == false)
        {
            Player.transform.rotation = backTriggerOGRotation;
            rotationSet = true;
        }
        if (leftTrigger.GetComponent<RotateToFace>().inThisTrigger == true && isActivated == true && rotationSet == false)
        {
            Player.transform.rotation = leftTriggerOGRotation;
            rotationSet = true;
        }
    }

    /// <summary>
    /// Each call flips the state, so two calls restore it.
    /// </summary>
    public void toggleActivated() {
        isActivated = !isActivated;
    }
}
