using UnityEngine;

// This script is used for the normal target. The desired result is that when 
// something hits the target, it stays active.
// Once the target is considered active, it is green; thus, when the target is inactive
// the color is gray.

public class NormalTarget : MonoBehaviour
{
    // Variables
    bool isActive = false;
    Renderer rend;
    AudioSource targetHitSound;

    // Start is called before the first frame update
    void Start()
    {
        // A MeshRenderer and an AudioSource must be on this object, or the hit handler throws.
        rend = GetComponent<MeshRenderer>();
        targetHitSound = GetComponent<AudioSource>();
    }

    // OnTriggerEnter determines if there is a collision with the target.
    void OnTriggerEnter(Collider col)
    {
        Debug.Log("Target was hit");
        // sets target to be active
        if (!isActive)
            isActive = !isActive;

        // color of target materials and plays sound when hit
        if (isActive)
        {
            // Writing through material gives this target its own material instance, so other
            // targets sharing the asset keep their colour. In this class isActive is only ever set
            // to true, so every hit turns the target green and plays the sound.
            rend.material.color = Color.green;
            targetHitSound.Play();
            Debug.Log("Target was hit");
        }            

        else
        {
            rend.material.color = Color.gray;
            targetHitSound.Play();
        }
    }

    
}
