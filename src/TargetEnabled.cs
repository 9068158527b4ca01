/*
 * Keeps target hidden until locked reports lockedIn, then shows it about three real-time seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TargetEnabled : MonoBehaviour
{
    public GameObject target;
    public Pushable locked;
    bool waiting = true;
    WaitForSecondsRealtime wait;
    
    // Start is called before the first frame update
    void Start()
    {
        target.SetActive(false);
        // A realtime wait, so it still elapses while Time.timeScale is 0.
        wait = new WaitForSecondsRealtime(3);
       
    }

    // Update is called once per frame
    void Update()
    {
        if (locked.lockedIn)
        {
            // Runs on every frame that lockedIn is true and starts a new coroutine each time; the
            // first one to finish clears waiting.
            StartCoroutine(EnableTarget());
        }

        if (!waiting)
            target.SetActive(true);
    
       
    }

    IEnumerator EnableTarget()
    {
        yield return wait;


        waiting = false;
    }
}
