/*
 * Lets the player push this object: while isActivated and the child STOP does not report a block,
 * holding forward moves both the player's CharacterController and this object along the player's
 * world forward at pushSpeed. In the gamepad branch, a push starts from OnTriggerStay when the
 * stick is held past 0.9 while the player is grounded and inside a side trigger. The flags canEnd,
 * canCallPush and needToSwap keep Push and EndPush from repeating. After a block, needToSwap
 * forbids a new Push until TriggerCheck finds the player at a different side than stopTrigger. In
 * the keyboard-only branch, Push is never requested here, and any frame without W held ends the
 * push.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;

public class Pushable : MonoBehaviour
{
    Keyboard keyboard;
    Gamepad gamepad;

    /// <summary>
    /// Set when the player has been turned to the current side; toggleActivated clears it so each
    /// push turns the player once.
    /// </summary>
    public bool rotationSet = false;
    /// <summary>
    /// Not set in this class; while true the object turns red, an active gamepad push is ended
    /// every frame, and OnTriggerStay does not start a push.
    /// </summary>
    public bool lockedIn = false;

    public float pushSpeed = 3;

    GameObject pushableObject; 
    GameObject player;
    Control_Actions ActionButton;
    Control_Player playerControl;

    public GameObject forwardTrigger;
    public GameObject rightTrigger;
    public GameObject backTrigger;
    public GameObject leftTrigger;
    /// <summary>
    /// curTrigger is the last side matched by TriggerCheck (left wins if several) and is not
    /// cleared when the player leaves every side; stopTrigger records curTrigger at the moment of a
    /// block.
    /// </summary>
    GameObject curTrigger;
    GameObject stopTrigger;

    AudioSource pushSound;

    public bool isActivated = false;
    public bool isMoving = false;
    public bool inForwardTrigger = false;
    public bool inRightTrigger = false;
    public bool inBackTrigger = false;
    public bool inLeftTrigger = false;

    [HideInInspector]
    Renderer rend;

    STOP blocker;

    Vector3 localDirection;

    Ray pushCheck;

    Quaternion forwardTriggerOGRotation;
    Quaternion rightTriggerOGRotation;
    Quaternion backTriggerOGRotation;
    Quaternion leftTriggerOGRotation;

    /// <summary>
    /// Allows a single EndPush when the stick is released; it is set again by each frame that moves
    /// the object.
    /// </summary>
    private bool canEnd;

    /// <summary>
    /// Allows a single Push request from OnTriggerStay until the push ends or the player leaves
    /// every side.
    /// </summary>
    private bool canCallPush;

    /// <summary>
    /// Set by a block and cleared in TriggerCheck once curTrigger differs from stopTrigger.
    /// </summary>
    private bool needToSwap;

    /// <summary>
    /// The player's positions this frame and last frame; isMoving is true when they differ.
    /// </summary>
    Vector3 curPos;
    Vector3 lastPos;

    public Quaternion parentRotation;


    // Start is called before the first frame update
    void Start()
    {
        pushableObject = gameObject; // refers to this object
        blocker = GetComponentInChildren<STOP>();
        keyboard = Keyboard.current;
        gamepad = Gamepad.current;
        pushSound = pushableObject.GetComponent<AudioSource>();

        // initializes parent rotation values at the start
        forwardTriggerOGRotation = forwardTrigger.transform.rotation;
        rightTriggerOGRotation = rightTrigger.transform.rotation;
        backTriggerOGRotation = backTrigger.transform.rotation;
        leftTriggerOGRotation = leftTrigger.transform.rotation;

        rend = GetComponentInChildren<Renderer>();
        rend.material.color = Color.yellow;
        // The first Control_Player and the first Control_Actions in the scene are used, and the
        // Control_Actions GameObject is treated as the player.
        playerControl = FindObjectOfType<Control_Player>();
        ActionButton = FindObjectOfType<Control_Actions>();
        player = ActionButton.gameObject;

        // Both start true, so the first stick release can end a push and the first stick push can
        // start one.
        canEnd = true;
        canCallPush = true;
        

    }

    // Update is called once per frame
    void Update()
    {
        // Start of gamepad code
        if(gamepad != null)
        {
            // isMoving reflects motion between the previous frame and this one, before this
            // frame's moves.
            curPos = player.transform.position;

            if (curPos == lastPos)
            {
                isMoving = false;
            }
            else
                isMoving = true;

            lastPos = curPos;

            // Uses the side flags from the previous frame, because TriggerCheck runs below;
            // leaving every side drops an active push and allows Push again.
            if ((inRightTrigger == false && inLeftTrigger == false && inForwardTrigger == false) && inBackTrigger == false)
            {
                if (isActivated) ActionButton.EndPush();
                isActivated = false;
                canCallPush = true;
            }
            

            // The forward axis is read before TriggerCheck, so a turn made this frame affects
            // movement from the next frame.
            localDirection = player.transform.forward;

            TriggerCheck();
            // Applied after TriggerCheck, so red overrides the green it set; yellow is used only
            // outside every side and when not locked.
            if (lockedIn)
                rend.material.color = Color.red;
            if (!lockedIn && !inForwardTrigger && !inLeftTrigger && !inRightTrigger && !inBackTrigger)
            {
                rend.material.color = Color.yellow;
            }

            if (isActivated)
            {
                if(lockedIn)
                    ActionButton.EndPush();
                if (!(blocker.stopme()))
                {
                    // Because && binds before ||, holding W moves without the trigger check, while
                    // the stick needs a value above 0.9 and at least one side flag.
                    if (keyboard.wKey.isPressed || gamepad.leftStick.y.ReadValue() > 0.9 && (inRightTrigger == true || inLeftTrigger == true || inForwardTrigger == true || inBackTrigger == true))
                    {
                        player.GetComponent<CharacterController>().Move(localDirection * Time.deltaTime * pushSpeed);
                        // The direction is the player's world forward, so the block moves in world space.
                        pushableObject.transform.Translate(localDirection * Time.deltaTime * pushSpeed, Space.World);
                        canEnd = true;
                    }
                    else
                    {
                        // Reaching this branch means W is up, so this reduces to stick below 0.3
                        // with canEnd set. For example, a stick value of 0.5 neither moves the
                        // object nor ends the push.
                        if (keyboard.wKey.isPressed || gamepad.leftStick.y.ReadValue() < 0.3 && canEnd == true)
                        {
                            canEnd = false;
                            ActionButton.selected = this.gameObject;
                            ActionButton.EndPush();
                            canCallPush = true;
                        }
                    }

                    // The sound starts only if the player did not move last frame, so holding the
                    // stick does not restart it each frame.
                    if (keyboard.wKey.wasPressedThisFrame || gamepad.leftStick.y.ReadValue() > 0.9)
                    {
                        if (!isMoving)
                            pushSound.Play();
                    }

                    // Any stick value under 0.9 stops the sound while W is up, including the dead zone.
                    if (keyboard.wKey.wasReleasedThisFrame || !keyboard.wKey.isPressed && gamepad.leftStick.y.ReadValue() < 0.9)
                    {
                        pushSound.Stop();
                    }
                }
                else if (blocker.stopme() && isActivated == true)
                {
                    pushSound.Stop();
                    canEnd = false;
                    ActionButton.selected = this.gameObject;
                    ActionButton.EndPush();
                    needToSwap = true;
                    canCallPush = true;
                    stopTrigger = curTrigger;
                }
            }
        }
        // End of gamepad code
        else
        {
            curPos = player.transform.position;

            if (curPos == lastPos)
            {
                isMoving = false;
            }
            else
                isMoving = true;

            lastPos = curPos;

            localDirection = player.transform.forward;

            TriggerCheck();
            if (lockedIn)
                rend.material.color = Color.red;
            if (!lockedIn && !inForwardTrigger && !inLeftTrigger && !inRightTrigger && !inBackTrigger)
            {
                rend.material.color = Color.yellow;
            }

            // In the keyboard-only branch there are no flags: while activated, any frame without W
            // held calls EndPush, and a block calls EndPush every frame.
            if (isActivated)
            {
                if (!(blocker.stopme()))
                {
                    if (keyboard.wKey.isPressed)
                    {
                        player.GetComponent<CharacterController>().Move(localDirection * Time.deltaTime * pushSpeed);
                        pushableObject.transform.Translate(localDirection * Time.deltaTime * pushSpeed, Space.World);
                    }
                    else
                    {
                        ActionButton.EndPush();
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
                else if (blocker.stopme())
                {
                    ActionButton.EndPush();
                    pushSound.Stop();
                }
            }
        }
    }

    /// <summary>
    /// First clears the flags of sides the player has left, then sets the flags, green tint,
    /// parentRotation and curTrigger of sides the player is in, with later sides overriding earlier
    /// ones. The player is then turned to the first matching side in the order forward, right,
    /// back, left.
    /// </summary>
    void TriggerCheck()
    {
        if (forwardTrigger.GetComponent<RotateToFace>().inThisTrigger == false)
            inForwardTrigger = false;
        if (rightTrigger.GetComponent<RotateToFace>().inThisTrigger == false)
            inRightTrigger = false;
        if (backTrigger.GetComponent<RotateToFace>().inThisTrigger == false)
            inBackTrigger = false;
        if (leftTrigger.GetComponent<RotateToFace>().inThisTrigger == false)
            inLeftTrigger = false;

        if (forwardTrigger.GetComponent<RotateToFace>().inThisTrigger == true)
        {
            inForwardTrigger = true;
            rend.material.color = Color.green;
            parentRotation = forwardTriggerOGRotation;
            curTrigger = forwardTrigger;
        }
        if (rightTrigger.GetComponent<RotateToFace>().inThisTrigger == true)
        {
            inRightTrigger = true;
            rend.material.color = Color.green;
            parentRotation = rightTriggerOGRotation;
            curTrigger = rightTrigger;
        }
        if (backTrigger.GetComponent<RotateToFace>().inThisTrigger == true)
        {
            inBackTrigger = true;
            rend.material.color = Color.green;
            parentRotation = backTriggerOGRotation;
            curTrigger = backTrigger;
        }
        if (leftTrigger.GetComponent<RotateToFace>().inThisTrigger == true)
        {
            inLeftTrigger = true;
            rend.material.color = Color.green;
            parentRotation = leftTriggerOGRotation;
            curTrigger = leftTrigger;
        }

        if (forwardTrigger.GetComponent<RotateToFace>().inThisTrigger && isActivated && !rotationSet)
        {
            player.transform.rotation = forwardTriggerOGRotation;
            rotationSet = true;
        }
        if (rightTrigger.GetComponent<RotateToFace>().inThisTrigger == true && isActivated && !rotationSet)
        {
            player.transform.rotation = rightTriggerOGRotation;
            rotationSet = true;
        }
        if (backTrigger.GetComponent<RotateToFace>().inThisTrigger == true && isActivated && !rotationSet)
        {
            player.transform.rotation = backTriggerOGRotation;
            rotationSet = true;
        }
        if (leftTrigger.GetComponent<RotateToFace>().inThisTrigger == true && isActivated && !rotationSet)
        {
            player.transform.rotation = leftTriggerOGRotation;
            rotationSet = true;
        }

        // Since curTrigger keeps the last side the player was in, the swap is satisfied only by
        // entering a different side, not by stepping out.
        if(needToSwap == true)
        {
            if(curTrigger != stopTrigger)
            {
                needToSwap = false;
            }
        }
    }

    /// <summary>
    /// Leaving this object's collider clears the selection, and entering it sets the selection
    /// again.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == player)
            ActionButton.selected = null;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == player)
        {
            ActionButton.selected = this.gameObject;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Push is only requested through the gamepad here. All of these must hold: not yet active,
        // player grounded, one request allowed, stick past 0.9, no pending swap after a block, and
        // not locked.
        if(other.gameObject == player && isActivated == false && playerControl.AmIOnGround() == true && canCallPush == true && gamepad != null && gamepad.leftStick.y.ReadValue() > 0.9 && needToSwap == false && lockedIn == false)
        {
            ActionButton.selected = this.gameObject;
            ActionButton.Push();
            canCallPush = false;
        }
    }

    public void toggleActivated()
    {
        isActivated = !isActivated;
        // Each push turns the player to its side once.
        rotationSet = false;
    }
}
