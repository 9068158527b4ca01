/*
 * Switches three flame particle emitters and this object's box collider between a burning phase
 * and a cooling phase, using a timer added up each frame.
 */
using UnityEngine;

public class FlameWall : MonoBehaviour
{
    public ParticleSystem spitterOne;
    public ParticleSystem spitterTwo;
    public ParticleSystem spitterThree;

    private float burnTime = 3f;
    private float coolTime = 1f;
    private float timer = 0f;
    private bool flame = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The flame flag picks which limit applies, and each switch resets the timer. With the
        // defaults, flames burn for 3 s, stop for 1 s, then start again, a 4 s cycle.
        timer += Time.deltaTime;
        if (timer > burnTime && flame)
        {
            FlameOff();
        }
        if (timer > coolTime && !flame)
        {
            FlameOn();
        }
    }

    private void FlameOn()
    {
        flame = true;
        timer = 0f;
        spitterOne.Play();
        spitterTwo.Play();
        spitterThree.Play();
        // The collider is switched along with the particles, so it is only enabled while the
        // flames burn.
        gameObject.GetComponent<BoxCollider>().enabled = true;

    }

    private void FlameOff()
    {
        flame = false;
        timer = 0f;
        spitterOne.Stop();
        spitterTwo.Stop();
        spitterThree.Stop();
        gameObject.GetComponent<BoxCollider>().enabled = false;
    }
}
