/*
 * Target that a slingshot seed opens a barred door with: a hit turns it green, plays a sound, sets
 * the door animator's targetHit flag, enables doorCol and readies the LookAtThis.
 */
using UnityEngine;

public class LockedBarDoorTarget : MonoBehaviour
{
    Renderer rend;
    private bool isActive = false;
    private AudioSource targetHitSound;
    public Collider doorCol;
    private Animator barDoorAnim;
    public LookAtThis lookThis;
    
    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<MeshRenderer>();
        targetHitSound = GetComponent<AudioSource>();
        barDoorAnim = GetComponentInParent<Animator>();
    }

    private void OnTriggerEnter(Collider col)
    {
        if (isActive == false)
            isActive = !isActive;
        if (isActive)
        {
            // Matched by object name; instantiated copies of a prefab named Seed_Bullet get this
            // name, so other objects entering the trigger do nothing.
            if (col.gameObject.name == "Seed_Bullet(Clone)")
            {
                rend.material.color = Color.green;
                targetHitSound.Play();
                OpenDoor();
                lookThis.Ready();
            }
        }
        else
        {
            rend.material.color = Color.grey;
            targetHitSound.Play();
        }
    }

    public void OpenDoor()
    {
        barDoorAnim.SetBool("targetHit", true);
        doorCol.enabled = true;
    }

    /// <summary>
    /// CloseDoor undoes OpenDoor: it clears the flag and disables doorCol.
    /// </summary>
    public void CloseDoor()
    {
        barDoorAnim.SetBool("targetHit", false);
        doorCol.enabled = false;
    }
}
