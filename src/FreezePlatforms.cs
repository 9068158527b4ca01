using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FreezePlatforms : MonoBehaviour
{
    public bool active = false;

    public BoxCollider trigger;

    public Rigidbody rb;

    public AudioSource audioS;

    public AudioClip hitSound;

    public MeshRenderer mr;

    public Material normal;

    // Start is called before the first frame update
    void Start()
    {
        active = false;
    }

    /// <summary>
    /// Hits count only while active. The trigger is disabled during the freeze so further seeds
    /// cannot restart it.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (active)
        {
            if (other.transform.gameObject.GetComponent<Slingshot_Seed>())
            {
                audioS.PlayOneShot(hitSound);
                StartCoroutine(FreezeInPlace());
                trigger.enabled = false;
                mr.material.color = Color.cyan;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Holds the platform 4 s in total, with the sound at 2 s and release at 4 s. The velocities
    /// are saved before zeroing so the motion resumes where it stopped.
    /// </summary>
    private IEnumerator FreezeInPlace()
    {

        //Back Up the current linear velocity and angular velocity
        var linearBackup = rb.velocity;
        var angularBackup = rb.angularVelocity;

        //Zero out the Rigidbody Velocity and Freeze it in place
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        // Y and Z rotation stay free while frozen. The release below sets constraints to None,
        // dropping any set elsewhere.
        rb.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX;

        //Wait for desire seconds before unfreezing the Rigibody   
        yield return new WaitForSeconds(2f);

        audioS.Play();
        yield return new WaitForSeconds(2f);


        //Apply the saved velocity's back onto the Rigidbody
        rb.constraints = RigidbodyConstraints.None;
        rb.velocity = linearBackup;
        rb.angularVelocity = angularBackup;
        trigger.enabled = true;
        // Assigning the material replaces the cyan-tinted instance.
        mr.material = normal;
}
}
