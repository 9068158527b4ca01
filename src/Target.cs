/*
 * Turns this target green, plays its sound and activates sceneTrigger when any collider enters its
 * trigger.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    private Renderer rend;
    bool isActive = false;
    private AudioSource targetHitSound;
    public GameObject sceneTrigger;


    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<MeshRenderer>();
        targetHitSound = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider col)
    {
        // The first entry flips isActive to true and nothing here sets it back, so each later
        // entry repeats the green branch. Room4Door matches on this exact green.
        if (isActive == false)
            isActive = !isActive;

        if (isActive == true)
        {
            rend.material.color = Color.green;
            targetHitSound.Play();
            sceneTrigger.SetActive(true);
        }
        else
        {
            rend.material.color = Color.grey;
            targetHitSound.Play();
            sceneTrigger.SetActive(false);
        }
    }
}
