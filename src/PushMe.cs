/*
 * Moves the player while they push against this object: each frame it checks whether the player
 * moved, polls the four side triggers to tint the object and turn the player to face a side, and
 * while isActivated moves the player's CharacterController forward or back along its forward axis
 * at pushSpeed. Only the player is moved here; this object is not translated. While the player
 * stays in this object's trigger, OnTriggerStay selects the object on Control_Actions and calls
 * Push, and toggleActivated flips isActivated. When a gamepad is connected, both gamepad and
 * keyboard are read; otherwise only the keyboard is read.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;

public class PushMe : MonoBehaviour
{
    /// <summary>
    /// Both devices are read once in Start, so a gamepad connected later does not switch Update
    /// into the gamepad branch.
    /// </summary>
    Keyboard keyboard;
    Gamepad gamepad;

    Control_Actions ActionButton;
    public Control_Player playerControl;

    GameObject Player;
    GameObject pushableObject;
    /// <summary>
    /// Each side trigger carries a RotateToFace whose inThisTrigger flag TriggerCheck polls every
    /// frame.
    /// </summary>
    public GameObject forwardTrigger;
    public GameObject rightTrigger;
    public GameObject backTrigger;
    public GameObject leftTrigger;
    
    AudioSource pushSound;

    Renderer rend;

    /// <summary>
    /// The child STOP component; its stopme() result gates forward movement only.
    /// </summary>
    STOP blocker;

    /// <summary>
    /// Becomes true once the player has been turned to a side's rotation, so the turn happens once;
    /// releasing numpad 2 or the north button clears it.
    /// </summary>
    public bool rotationSet = false;
    /// <summary>
    /// Not set in this class; while true the object is tinted red, an active push is ended every
    /// frame, and OnTriggerStay does not call Push.
    /// </summary>
    public bool lockedIn = false;

    public float pushSpeed = 3;

    public bool isMoving = false;
    /// <summary>
    /// The player's positions in this frame and the previous frame; isMoving compares them to tell
    /// whether the player moved since the last Update.
    /// </summary>
    Vector3 curPos;
    Vector3 lastPos;

    public bool isActivated = false;

    private bool inForwardTrigger = false;
    private bool inRightTrigger = false;
    private bool inBackTrigger = false;
    private bool inLeftTrigger = false;

    Vector3 localDirection;

    /// <summary>
    /// Trigger rotations are captured once in Start and are not refreshed afterwards.
    /// </summary>
    Quaternion forwardTriggerOGRotation;
    Quaternion rightTriggerOGRotation;
    Quaternion backTriggerOGRotation;
    Quaternion leftTriggerOGRotation;

    /// <summary>
    /// Holds the captured rotation of the last side matched in TriggerCheck; it is not read in this
    /// class.
    /// </summary>
    public Quaternion parentRotation;

    // Start is called before the first frame update
    void Start()
    {
        // Writing through material, not sharedMaterial, tints only this renderer.
        rend = GetComponentInChildren<Renderer>();
        rend.material.color = Color.yellow;

        forwardTriggerOGRotation = forwardTrigger.transform.rotation;
        rightTriggerOGRotation = rightTrigger.transform.rotation;
        backTriggerOGRotation = backTrigger.transform.rotation;
        leftTriggerOGRotation = leftTrigger.transform.rotation;

        keyboard = Keyboard.current;
        gamepad = Gamepad.current;
        blocker = GetComponentInChildren<STOP>();
        pushableObject = gameObject;
        // The first Control_Actions found is used, and its GameObject becomes the player that
        // movement and the trigger callbacks compare against.
        ActionButton = FindObjectOfType<Control_Actions>();
        Player = ActionButton.gameObject;
        pushSound = pushableObject.GetComponent<AudioSource>();
        Debug.Log("Action button assigned to " + ActionButton.name + " and player is " + Player.name);
    }

    void Update()
    {
        // Start of gamepad code

        if(gamepad != null)
        {
            // isMoving reflects motion before this frame's Move. For example, if the player stood
            // still last frame, pressing W below sees isMoving false and starts the sound.
            curPos = Player.transform.position;

            if (curPos == lastPos)
            {
                isMoving = false;
            }
            else
                isMoving = true;

            lastPos = curPos;

            // The forward axis is read before TriggerCheck, so a turn made in TriggerCheck this
            // frame only affects movement on the next frame.
            localDirection = Player.transform.forward;

            TriggerCheck();
            // Runs after TriggerCheck, so red overrides the green that TriggerCheck set.
            if (lockedIn)
                rend.material.color = Color.red;
            // Yellow is used only when no side trigger holds the player and the object is not
            // locked.
            if (!lockedIn && !inForwardTrigger && !inLeftTrigger && !inRightTrigger && !inBackTrigger)
            {
                rend.material.color = Color.yellow;
            }

            if (isActivated)
            {
                // A locked object ends the push on every frame it is activated.
                if (lockedIn)
                    ActionButton.EndPush();

                // Releasing numpad 2 or the north button ends the push and clears rotationSet, so
                // the next push turns the player again.
                if (keyboard.numpad2Key.wasReleasedThisFrame || gamepad.buttonNorth.wasReleasedThisFrame)
                {
                    rotationSet = false;
                    ActionButton.EndPush();
                    pushSound.Stop();
                }

                // Only the forward push is gated by the blocker; backward movement below is not
                // checked.
                if (!(blocker.stopme()))
                {
                    // The stick must pass 0.5 to move, but the sound checks below use 0.2. For
                    // example, a stick value of 0.3 can start the sound without moving the player.
                    if (keyboard.wKey.isPressed || gamepad.leftStick.y.ReadValue() > 0.5f)
                    {
                        Player.GetComponent<CharacterController>().Move(localDirection * Time.deltaTime * pushSpeed);
                    }

                    if (keyboard.wKey.wasPressedThisFrame || gamepad.leftStick.y.ReadValue() > 0.2)
                    {
                        if (!isMoving)
                            pushSound.Play();
                    }

                    // The sound is cut only while the player is still moving, once W is released
                    // or the stick drops under 0.2.
                    if ((keyboard.wKey.wasReleasedThisFrame || gamepad.leftStick.y.ReadValue() < 0.2) && isMoving)
                    {
                        pushSound.Stop();
                    }
                }

                // Pulling back moves along the negative forward axis at the same speed.
                if (keyboard.sKey.isPressed || gamepad.leftStick.y.ReadValue() < -0.5f)
                {
                    Player.GetComponent<CharacterController>().Move(-localDirection * Time.deltaTime * pushSpeed);
                }

                if (keyboard.sKey.wasPressedThisFrame || gamepad.leftStick.y.ReadValue() > 0.2)
                {
                    if (!isMoving)
                        pushSound.Play();
                }

                if ((keyboard.sKey.wasReleasedThisFrame || gamepad.leftStick.y.ReadValue() < 0.2) && isMoving)
                {
                    pushSound.Stop();
                }
            }
        }

        // End of gamepad code

        else
        {
            // The keyboard-only branch follows the same steps, but only numpad 2 ends the push,
            // and releasing W or S stops the sound without checking isMoving.
            curPos = Player.transform.position;

            if (curPos == lastPos)
            {
                isMoving = false;
            }
            else
                isMoving = true;

            lastPos = curPos;

            localDirection = Player.transform.forward;

            TriggerCheck();
            if (lockedIn)
                rend.material.color = Color.red;
            if (!lockedIn && !inForwardTrigger && !inLeftTrigger && !inRightTrigger && !inBackTrigger)
            {
                rend.material.color = Color.yellow;
            }

            if (isActivated)
            {
                if (lockedIn)
                    ActionButton.EndPush();

                if (keyboard.numpad2Key.wasReleasedThisFrame)
                {
                    rotationSet = false;
                    ActionButton.EndPush();
                    pushSound.Stop();
                }

                if (!(blocker.stopme()))
                {
                    if (keyboard.wKey.isPressed)
                    {
                        Player.GetComponent<CharacterController>().Move(localDirection * Time.deltaTime * pushSpeed);
                    }
                    
                    if (keyboard.wKey.wasPressedThisFrame)
                    {
                        if(!isMoving)
                            pushSound.Play();
                    }

                    if (keyboard.wKey.wasReleasedThisFrame)
                    {
                        pushSound.Stop();
                    }
                }

                if (keyboard.sKey.isPressed)
                {
                    Player.GetComponent<CharacterController>().Move(-localDirection * Time.deltaTime * pushSpeed);
                }

                if (keyboard.sKey.wasPressedThisFrame)
                {
                    if (!isMoving)
                        pushSound.Play();
                }

                if (keyboard.sKey.wasReleasedThisFrame)
                {
                    pushSound.Stop();
                }
            }
        }
    }

    /// <summary>
    /// First clears the flag of every side the player has left, then sets the flags of the sides
    /// the player is in. If the player is in several sides at once, later checks win for
    /// parentRotation, but the earliest wins for the turn. For example, inside both the forward and
    /// right triggers, parentRotation ends up as right's rotation while the player is turned to
    /// forward's.
    /// </summary>
    void TriggerCheck()
    {
        if (!(forwardTrigger.GetComponent<RotateToFace>().inThisTrigger))
            inForwardTrigger = false;
        if (!(rightTrigger.GetComponent<RotateToFace>().inThisTrigger))
            inRightTrigger = false;
        if (!(backTrigger.GetComponent<RotateToFace>().inThisTrigger))
            inBackTrigger = false;
        if (!(leftTrigger.GetComponent<RotateToFace>().inThisTrigger))
            inLeftTrigger = false;
        if (forwardTrigger.GetComponent<RotateToFace>().inThisTrigger)
        {
            inForwardTrigger = true;
            rend.material.color = Color.green;
            parentRotation = forwardTriggerOGRotation;
        }
        if (rightTrigger.GetComponent<RotateToFace>().inThisTrigger)
        {
            inRightTrigger = true;
            rend.material.color = Color.green;
            parentRotation = rightTriggerOGRotation;
        }
        if (backTrigger.GetComponent<RotateToFace>().inThisTrigger)
        {
            inBackTrigger = true;
            rend.material.color = Color.green;
            parentRotation = backTriggerOGRotation;
        }
        if (leftTrigger.GetComponent<RotateToFace>().inThisTrigger)
        {
            inLeftTrigger = true;
            rend.material.color = Color.green;
            parentRotation = leftTriggerOGRotation;
        }

        // The player is turned only while activated and only once per push, guarded by
        // rotationSet.
        if (forwardTrigger.GetComponent<RotateToFace>().inThisTrigger && isActivated && !rotationSet)
        {
            Player.transform.rotation = forwardTriggerOGRotation;
            rotationSet = true;
        }
        if (rightTrigger.GetComponent<RotateToFace>().inThisTrigger && isActivated && !rotationSet)
        {
            Player.transform.rotation = rightTriggerOGRotation;
            rotationSet = true;
        }
        if (backTrigger.GetComponent<RotateToFace>().inThisTrigger && isActivated && !rotationSet)
        {
            Player.transform.rotation = backTriggerOGRotation;
            rotationSet = true;
        }
        if (leftTrigger.GetComponent<RotateToFace>().inThisTrigger && isActivated && !rotationSet)
        {
            Player.transform.rotation = leftTriggerOGRotation;
            rotationSet = true;
        }
    }

    /// <summary>
    /// Runs on every physics step the player stays inside, so Push is requested repeatedly unless
    /// lockedIn is set.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject == Player)
        {
            if (!lockedIn)
            {
                ActionButton.selected = this.gameObject;
                ActionButton.Push();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // The button is reset only if it is still in the Push state when the player leaves.
        if (other.gameObject == Player && ActionButton.curState == Control_Actions.ButtonState.Push)
        {
            ActionButton.ForceReadyNone();
        }
    }

    /// <summary>
    /// The only place in this class that changes isActivated.
    /// </summary>
    public void toggleActivated()
    {
        isActivated = !isActivated;
    }
}
