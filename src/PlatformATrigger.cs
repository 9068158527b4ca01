/*
 * Keeps a MovingPlatform frozen, with its collider off, until the FloorButton on this object
 * reports both buttonEngaged and boxInTrigger. Then StartMoving unfreezes the platform, enables
 * its collider and lets FreezePlatforms act on it. After 2 real seconds it calls look.Ready.
 * triggerActive is what limits this to one run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformATrigger : MonoBehaviour
{
    public MovingPlatform platform;

    public FreezePlatforms frozen;

    FloorButton button;

    public LookAtThis look;

    public bool triggerActive = false;

    WaitForSecondsRealtime wait;

    public AudioSource buttonAudio;

    public AudioClip actionComplete;

    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<FloorButton>();
        // Realtime wait, so the delay ignores Time.timeScale. It is cached and reused.
        wait = new WaitForSecondsRealtime(2f);
        platform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;
        platform.GetComponent<BoxCollider>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // When the condition is false, Update returns, so the check below is reached only in the
        // frame that starts the coroutine.
        if (button.buttonEngaged == true && button.boxInTrigger == true && triggerActive == false)
        {
            StartCoroutine(StartMoving());
        }
        else
        {
            return;
        }

        // StartCoroutine runs StartMoving up to its first yield straight away, so triggerActive is
        // already true here. The sound therefore plays once, and on every later frame the first
        // test fails and Update returns.
        if (triggerActive == true)
        {
            ActionComplete();
        }
    }

    private IEnumerator StartMoving() {
        triggerActive = true;
        frozen.active = true;
        platform.GetComponent<BoxCollider>().enabled = true;
        platform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        yield return wait;
        look.Ready();
    }

    public void ActionComplete()
    {
        // Looks up the AudioSource on this object on each call.
        buttonAudio = GetComponent<AudioSource>();
        buttonAudio.PlayOneShot(actionComplete, 1.0f);
    }
}
