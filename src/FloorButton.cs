/*
 * A pressure button that a player or a pushable box sets off by resting in its trigger for
 * activationTime seconds without moving. Trigger callbacks set the occupancy flags. Update works
 * out the pushing state, and TriggerCheck chooses obj, adds up the time spent inside and calls
 * ButtonEngage. ButtonEngage locks the occupant in place and starts ExecuteAfterTime. Over two
 * animTimer waits that coroutine presses the button, hands control back to the player, and starts
 * a time trial or opens the door. During a trial, Update counts timeTrialTime down, speeds up the
 * music at 10 and 5 seconds, and calls EndTrial at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public class FloorButton : MonoBehaviour
{

    public bool normalSoundPlayed = false;
    public bool fastSoundPlayed = false;
    public bool fastestSoundPlayed = false;

    public float speed = 1f;
    public float animTimer = 1f;
    public float timeInTrigger = 0f;
    public float activationTime = 1f;
    public float timeTrialTime = 20f;
    GameObject player;
    public Control_Actions ctrl;
    GameObject obj;
    GameObject pushable;
    Animator anim;
    public GameObject playerLock;
    public GameObject pushableLock;
    public Camera_Rotate camRot;
    public Transform target;
    public bool isTimeTrial = false;
    public bool trialActive = false;
    public bool bothInTrigger = false;
    public bool buttonEngaged = false;
    public bool playerInPlace = false;
    public bool inTrigger = false;
    public bool boxInTrigger = false;
    public bool playerInTrigger = false;
    public AudioClip buttonUp;
    bool isPushing = false;
    bool pushingAndInTrigger = false;
    bool buttonDown = false;
    bool isCoroutineExecuting = false;
    public AudioClip buttonPressed;
    AudioSource audio;
    public AudioSource timeTrialNormal;
    public AudioSource timeTrialFast;
    public AudioSource timeTrialFastest;
    public AudioSource timeTrialEnd;
    public LookAtThis look;
    public LockedBarDoorTarget door;
    public bool isMoving = false;

    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        player = FindObjectOfType<Entity_Player>().gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        //this part is some checks that I need
        if (pushable) isMoving = pushable.GetComponentInParent<Pushable>().isMoving;
        // pushingAndInTrigger stops the button from engaging while the player is pushing inside
        // the trigger.
        if (ctrl.isPushing) isPushing = true;
        else isPushing = false;
        if (isPushing && playerInTrigger) pushingAndInTrigger = true;
        else pushingAndInTrigger = false;

        // The countdown only runs during an active trial. The music checks below run every frame,
        // but their flags let each switch happen once per trial: a 20 s trial switches to fast
        // music below 10 s, fastest below 5 s, and ends at 0.
        if (isTimeTrial && trialActive)
        {
            timeTrialTime -= Time.deltaTime;
        }

        if (timeTrialTime < 10 && !fastSoundPlayed)
        {
            fastSoundPlayed = true;
            timeTrialNormal.Stop();
            timeTrialFast.Play();
        }

        if (timeTrialTime < 5 && !fastestSoundPlayed)
        {
            fastestSoundPlayed = true;
            timeTrialFast.Stop();
            timeTrialFastest.Play();
        }

        if (timeTrialTime <= 0)
        {
            timeTrialFastest.Stop();
            EndTrial();
        }

        //only activates when triggers with objects are qualified
        TriggerCheck();
        // While engaged, obj is eased toward its lock point each frame with a lerp factor of 3
        // times deltaTime. The player also turns toward target, whose height is taken from obj so
        // the turn stays level.
        if (inTrigger && buttonEngaged == true)
        {
            Vector3 targetPos = new Vector3(target.position.x, obj.transform.position.y, target.position.z);
            Quaternion rotation = Quaternion.LookRotation(targetPos - obj.transform.position);
            if (obj == player) obj.transform.rotation = Quaternion.Slerp(obj.transform.rotation, rotation, Time.deltaTime * speed);
            if (obj == player) obj.transform.position = Vector3.Lerp(obj.transform.position, playerLock.transform.position, 3.0f * Time.deltaTime);
            if (obj == pushable) obj.transform.position = Vector3.Lerp(obj.transform.position, pushableLock.transform.position, 3.0f * Time.deltaTime);
        }
        
     }

    private void TriggerCheck()
    {
        if (boxInTrigger && playerInTrigger) bothInTrigger = true;
        // The box wins: when both are inside, obj is the box, and bothInTrigger stops the button
        // from engaging.
        if (boxInTrigger) obj = pushable;
        if (playerInTrigger && !boxInTrigger) obj = player;
        // The time inside resets whenever the trigger is empty or the box reports it is moving.
        // With activationTime 1, one full second of stillness is needed.
        if (inTrigger && !isMoving) timeInTrigger += Time.deltaTime;
        if (!inTrigger || isMoving == true) timeInTrigger = 0;
        if (timeInTrigger >= activationTime && inTrigger && !buttonEngaged && !isCoroutineExecuting && !bothInTrigger && !pushingAndInTrigger && !isMoving && !trialActive) ButtonEngage(obj);
        // After the coroutine's first wait sets playerInPlace, the occupant is pinned exactly to
        // its lock point each frame until the coroutine ends. For the player, the camera is
        // rotated as well.
        if (buttonEngaged && inTrigger && playerInPlace && isCoroutineExecuting && obj == player && !boxInTrigger)
        {
            camRot.RotateCam(true);
            obj.transform.position = playerLock.transform.position;
        }
        if (buttonEngaged && inTrigger && playerInPlace && isCoroutineExecuting && obj == pushable && !playerInTrigger)
        {
            obj.transform.position = pushableLock.transform.position;
        }
    }
    
        /// <summary>
        /// Entering objects are recognised by component, and ctrl and player are taken from the
        /// object that enters.
        /// </summary>
        private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Control_Player>())
        {
            ctrl = other.gameObject.GetComponent<Control_Actions>();
            player = other.gameObject;
            playerInTrigger = true;
            inTrigger = true;
        }
        if (other.gameObject.GetComponentInParent<Pushable>())
        {
            pushable = other.gameObject.GetComponentInParent<Pushable>().gameObject;
            boxInTrigger = true;
            inTrigger = true;
        }
        
    }

    /// <summary>
    /// Leaving objects are matched by name, and only the box leaving calls ButtonDisengage.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "PlayerController")
        {
            bothInTrigger = false;
            playerInTrigger = false;
            inTrigger = false;
        }
        if (other.gameObject.name == "NewPushable")
        {
            bothInTrigger = false;
            boxInTrigger = false;
            inTrigger = false;
            ButtonDisengage();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.name == "NewPushable" || other.gameObject.name == "PlayerController")
        {
            inTrigger = true;
        }
    }

    /// <summary>
    /// The box is marked lockedIn. The player's CharacterController is turned off so Update and
    /// TriggerCheck can set its position directly, and it is turned back on after the press.
    /// </summary>
    private void ButtonEngage(GameObject obj)
    {
        buttonEngaged = true;
        if (obj == pushable)
        {
            obj.GetComponentInParent<Pushable>().lockedIn = true;
        }
        if (obj == player) player.GetComponent<CharacterController>().enabled = false;
        StartCoroutine(ExecuteAfterTime(animTimer));
    }

    private void ButtonDisengage()
    {
        buttonEngaged = false;
        anim.SetBool("isSteppedOn", false);
        StartCoroutine(ExecuteAfterTime(animTimer));
    }

    /// <summary>
    /// The first wait sets playerInPlace and the stepped-on animation if the button is engaged;
    /// otherwise it plays the up sound if the button was down. After the second wait, an engaged
    /// button plays the press and runs its outcome.
    /// </summary>
    IEnumerator ExecuteAfterTime(float time)
    {
        // Only one run at a time: a call made while one is running returns at once, so a disengage
        // during an engage run starts no run of its own.
        if (isCoroutineExecuting) yield break;
        isCoroutineExecuting = true;
        yield return new WaitForSeconds(time);
        if (buttonEngaged)
        {
            playerInPlace = true;
            anim.SetBool("isSteppedOn", true);
        }
        if (!buttonEngaged)
        {
            if (buttonDown) audio.PlayOneShot(buttonUp, 1);
            anim.SetBool("buttonDown", false);
            buttonDown = false;
        }
        yield return new WaitForSeconds(time);
        // Only the player starts a trial, on a time-trial button. Only the box opens the door directly.
        if (playerInPlace && buttonEngaged) {
            audio.PlayOneShot(buttonPressed, 1);
            buttonDown = true;
            anim.SetBool("buttonDown", true);
            playerInPlace = false;
            player.GetComponent<CharacterController>().enabled = true;
            if (playerInTrigger && isTimeTrial)
            {
                StartTrial();
            }
            if (boxInTrigger)
            {
                look.Ready();
                door.OpenDoor();
            }

        }
        isCoroutineExecuting = false;
    }

    private void StartTrial()
    {
         trialActive = true;
        // door is optional here. When it is set, the trial opens it and EndTrial closes it.
        if (door)
        {
            look.Ready();
            door.OpenDoor();
        }
        timeTrialNormal.Play();
    }

    /// <summary>
    /// Clearing the music flags lets the next trial play the tempo switches again.
    /// </summary>
    private void EndTrial()
    {
        trialActive = false;
        timeTrialEnd.Play();
        ButtonDisengage();
        normalSoundPlayed = false;
        fastSoundPlayed = false;
        fastestSoundPlayed = false;
        if (door)
        {
            door.CloseDoor();
        }
        // The countdown goes back to a fixed 20 seconds.
        timeTrialTime = 20;
    }
}
