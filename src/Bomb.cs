/*
 * Runs a lit bomb: once LightFuse is called, directly or by a collision with Lava, Update blinks
 * the materials and counts down a 2.5 second fuse. It then enables the blast object, plays a sound
 * and destroys the bomb 0.2 seconds later. Velocity is sampled each frame so that hitting an
 * Enemy_GML can bounce the bomb away at a fixed speed.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
    public MeshRenderer mr = null;
    public Material[] matDefault = null;
    public Material[] matBlink = null;

    public float colorSmooth = .1f;
    private float time = 2.5f;
    /// <summary>
    /// Counts down from flashtime; below 0.25 the blink materials show, so with 0.5 each look lasts
    /// about 0.25 seconds.
    /// </summary>
    private float flashcount;
    private float flashtime = 0.5f;
    private bool altcolor = false;

    public GameObject blast;
    private float blastTime = 0.2f;
    private bool lit = false;
    private bool sploding = false;
    public AudioSource a1;
    private Vector3 lastVelocity;
    private Rigidbody rb;
    private Vector3 bounceDir;
    private float bouncePow = 10f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        flashcount = flashtime;
        Debug.Log("Base bomb material set to " + mr.materials[1].name);
    }

    // Update is called once per frame
    void Update()
    {

        if (lit)
        {
            flashcount -= Time.deltaTime;
            Debug.Log("flashCount = " + flashcount);

            if (flashcount < 0.25f && !altcolor)
            {
                altcolor = true;
                mr.materials = matBlink;
                Debug.Log("Base bomb material set to " + mr.materials[1].name);
            }
            else if (flashcount > 0.25f && altcolor)
            {
                altcolor = false;
                mr.materials = matDefault;
                Debug.Log("Base bomb material set to " + mr.materials[1].name);
            }

            if (flashcount < 0)
            {
                // Resetting to 0.5 puts flashcount back above 0.25, so on the next frame the
                // default branch switches the materials back.
                flashcount = flashtime;
            }
        }

        if ( !sploding && lit ) {
            if ( time >= 0f ) {
                time -= Time.deltaTime;
            } else {
                sploding = true;
                blast.SetActive(true);
                a1.Play();
            }
        }

        if ( sploding ) {
            if ( blastTime >= 0f ) {
                blastTime -= Time.deltaTime;
            } else {
                Destroy(this.gameObject);
            }
        }

        // Kept for OnCollisionEnter, so it can reflect the velocity from before contact rather
        // than the one after it.
        lastVelocity = rb.velocity;
    }

    public void LightFuse() {
        lit = true;
    }

    private void OnCollisionEnter(Collision other) {
        if ( other.gameObject.GetComponent<Lava>() ) {
            LightFuse();
        }

        if (other.gameObject.GetComponentInParent<Enemy_GML>()) {
            Debug.Log("BOUNCE");
            // Reflects the pre-contact velocity about the first contact normal and sets its speed
            // to bouncePow; e.g. (0,0,-4) hitting a face with normal (0,0,1) leaves at (0,0,10).
            bounceDir = Vector3.Reflect(lastVelocity, other.contacts[0].normal);
            lastVelocity = rb.velocity = bounceDir.normalized * bouncePow;
        }
    }
}
