using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformBTrigger : MonoBehaviour
{
    // Start is called before the first frame update

    public GameObject[] enemy;

    public MovingPlatform platform;

    public int count;

    public bool isDead = false;

    public bool audioPlay = false;

    public bool audioHasPlayed = false;

    WaitForSecondsRealtime wait;

    public AudioSource buttonAudio;

    public AudioClip actionComplete;

    public LookAtThis look;

    public FreezePlatforms frozen;

    public ObjectiveObject objectScript;

    void Start()
    {
        wait = new WaitForSecondsRealtime(1f);
        buttonAudio = GetComponent<AudioSource>();
        platform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;
        platform.GetComponent<BoxCollider>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Destroyed enemies read as null. An empty array gives count == Length at once, which
        // starts the platform immediately.
        count = 0; //reset count to deal with weird count bugs

        for (int i = 0; i < enemy.Length; i++)
        {
            if (enemy[i] == null)
            {
                count++;
            }
        }

        if (count == enemy.Length)
        { isDead = true; }

        // ActionComplete sets audioHasPlayed later this same frame, so StartMoving starts only
        // once.
        if (isDead && audioHasPlayed == false)
        {
            StartCoroutine(StartMoving());
            audioPlay = true;
        }
        

        if (audioPlay == true)
        {
            ActionComplete();
        }

        // Clearing the flags stops further sounds. isDead returns next frame but cannot restart
        // anything.
        if (audioHasPlayed == true && isDead == true)
        {
            audioPlay = false;
            isDead = false;
        }

    }

    private IEnumerator StartMoving()
    {
        platform.travelTime = 0.01f; //speed up the platform
        platform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None; //unfreeze platform
        platform.GetComponent<BoxCollider>().enabled = true; //activate platform collider
        frozen.active = true; //allow platform to be frozen (if it's in flight)
        // The real-time wait of 1 s ignores timeScale.
        yield return wait; //wait for set amount of time
        look.Ready(); //Look at the platform to indicate it's moving temporarily.
        // The objective advances only after the camera look.
        objectScript.FollowingObjectiveTrigger();
    }

    public void ActionComplete()
    {
        buttonAudio = GetComponent<AudioSource>();
        buttonAudio.PlayOneShot(actionComplete, 1.0f);
        audioHasPlayed = true;
    }

}
