/*
 * Waits for the boss object to be destroyed, then after 4 seconds sets bossIsDead, plays
 * effectAudio, calls exitLook.Ready and shows the exit effect. Until that happens, Update forces
 * the effect off every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExitTriggerLook : MonoBehaviour
{
    public bool bossIsDead = false;
    public GameObject bossLook;

    public LookAtThis exitLook;

    public IEnumerator coroutine;

    public GameObject exitTriggerEffect;

    public GameObject boss;

    public AudioSource effectAudio;
    // Start is called before the first frame update
    void Start()
    {
        // The coroutine is built once here and only started later from Update.
        coroutine = WaitForBossDead(4.0f);
        exitTriggerEffect.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // A destroyed Unity object compares equal to null. Clearing coroutine after starting it
        // stops it from being started again on later frames.
        if (boss == null && coroutine != null)
        {
            StartCoroutine(coroutine);
            coroutine = null;
        }

        if (!bossIsDead)
        {
            exitTriggerEffect.SetActive(false);
        }
    }

    private IEnumerator WaitForBossDead(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        bossIsDead = true;
        effectAudio.Play();
        exitLook.Ready();
        exitTriggerEffect.SetActive(true);
    }
}
