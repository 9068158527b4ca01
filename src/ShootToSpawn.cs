/*
 * A target that reveals a hidden key when an object named "Seed_Bullet(Clone)" enters it. On a hit
 * it turns green, shows keyObject, fires the spawnEffect animation, calls look.Ready and plays its
 * sound. keyIsVisible makes the reveal happen only once.
 */
using UnityEngine;

public class ShootToSpawn : MonoBehaviour
{
    
    Renderer rend;

    private bool isActive = false;

    public GameObject spawnEffect;

    public GameObject keyObject; //public because of MiniKeyPickup.cs and the keys

    public bool keyIsVisible = false;

    public LookAtThis look;

    AudioSource hitSound;

    public AudioClip hitEffect;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<MeshRenderer>();
        // The key stays hidden until this target is hit.
        keyObject.SetActive(false);
        hitSound = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (!isActive)
        {
            // isActive becomes true on the first trigger entry and stays true after that.
            isActive = !isActive;
        }

        if (isActive)
        {
            // Colliders with other names, and hits after the key is shown, change nothing.
            if (col.gameObject.name == "Seed_Bullet(Clone)" && keyIsVisible == false)
            {
                rend.material.color = Color.green;
                keyObject.SetActive(true);
                spawnEffect.GetComponent<Animator>().SetTrigger("isActivated");
                look.Ready();
                hitSound.Play();
                keyIsVisible = true;
            }
        }
        else
        {
            rend.material.color = Color.grey;
            hitSound.PlayOneShot(hitEffect, 1.0f);
        }
    }
}
