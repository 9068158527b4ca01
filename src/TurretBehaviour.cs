/*
 * Enemy turret that each frame compares the player's distance with two radii. Within 15 units it
 * sets playerDetected and fires the attackTime trigger, and beyond that it clears detection. Its
 * child colliders are on only between the two radii. The audio, collider, explosion, removal and
 * shooting methods are public and take no arguments, and none of them is called in this file.
 */
using UnityEngine;

public class TurretBehaviour : Entity_Enemy
{
    public Animator animTurret;
    /// <summary>
    /// World units, compared with Vector3.Distance. At a distance of 10 the turret detects the
    /// player and its colliders are on.
    /// </summary>
    private float detectionRadius = 15;
    private float meleeRadius = 4.5f;
    bool isDead = false;
    Collider[] colChildren;
    public bool isActive = false;
    private RaycastHit hit;
    private Transform playerAvatar;

    public GameObject projectile;
    public AudioSource turAudio;
    public AudioClip attackSound;
    public Transform shootPosition;
    public GameObject explosionEffect;

    // Start is called before the first frame update
    public override void Start()
    {

        //Entity.stats(str, def, lvl, idle)
        myStats = new Entity.stats(2, 1, 2, true);


        //get components
        animTurret = GetComponentInParent<Animator>();
        // Requires a Control_Player in the scene when Start runs. Its transform is cached and used
        // for distance and aiming from then on.
        playerAvatar = FindObjectOfType<Control_Player>().transform;

        colChildren = GetComponentsInChildren<Collider>(); //gets all children with collider component
        // Runs last, after myStats and the references above have been set.
        base.Start();
    }

    // Update is called once per frame
    public override void Update()
    {
        // The net collider state is off within 4.5, on from 4.5 to 15 and off beyond 15. At a
        // distance of 3 the colliders are off, but the player still counts as detected.
        float dist = Vector3.Distance(playerAvatar.position, transform.position);
        if (dist <= meleeRadius)
        {
            foreach (Collider c in GetComponentsInChildren<Collider>())
            {
                c.enabled = false;
            }
        }
        else
        {
            foreach (Collider c in GetComponentsInChildren<Collider>())
            {
                c.enabled = true;
            }
        }
        
        if(dist <= detectionRadius)
        {
            isActive = true;
            animTurret.SetBool("playerDetected", true);

        }
        else
        {
            isActive = false;
            animTurret.SetBool("playerDetected", false);
            foreach (Collider c in GetComponentsInChildren<Collider>())
            {
                c.enabled = false;
            }
        }
        if(isActive == true)
        {
            // Set on every frame while the player is detected; ShootProjectile resets it after
            // each shot.
            animTurret.SetTrigger("attackTime");
        }
        base.Update();
    }

    public void AudioPlay()
    {
        turAudio.Play();
    }

    public void AttackAudio()
    {
        turAudio.PlayOneShot(attackSound);
    }

    public void CollidersOn()
    {
        foreach (Collider c in GetComponentsInChildren<Collider>())
        {
            c.enabled = true;
        }
    }

    public void CollidersOff()
    {
        foreach (Collider c in GetComponentsInChildren<Collider>())
        {
            c.enabled = false;
        }
    }


    public void Explode()
    {
        GameObject explosion = Instantiate(explosionEffect, gameObject.transform.position, gameObject.transform.rotation);
        // The effect object is removed after 1 second; the turret itself stays until RemoveObject.
        Destroy(explosion, 1);
    }

    public void RemoveObject()
    {
        Destroy(gameObject);
    }

    public void ShootProjectile()
    {
        // Spawns at shootPosition but with the turret's rotation. SetTrajectory receives the
        // player transform, and the shot is destroyed after 3 seconds.
        GameObject shot = Instantiate(projectile, shootPosition.position, gameObject.transform.rotation);
        shot.GetComponent<PlayerProjectileTurret>().SetTrajectory(playerAvatar);
        Destroy(shot, 3);

        animTurret.ResetTrigger("attackTime");
    }

    //DAMAGED(int i) ----------------------------
    public override void Damaged(int i)
        {
            base.Damaged(i);
        }

    //DIE()------------------------------------
    public override void Die()
        {
            // Uses the inherited anim rather than animTurret to clear a pending attack and start
            // the death animation before base.Die runs.
            anim.ResetTrigger("attackTime");
            anim.SetTrigger("deadTrigger");

            base.Die();
        }
}
