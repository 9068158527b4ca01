/*
 * Fires the slingshot at a given target: Shoot records the direction from the loaded stone to the
 * target and starts the fire animation. Fire then spawns a seed at the stone along that direction
 * and starts a one-second cooldown, and Update runs Cooldown until it ends.
 */
using UnityEngine;

public class ZSling : MonoBehaviour
{
    public int damage = 1;
    public GameObject fakeBullet;
    Control_Inventory inv;
    public GameObject seed;
    Animator anim;
    public bool onCooldown;
    private float coolMax = 1f;
    private float coolCount;
    public bool tOn;

    private Vector3 toTarget;
    public AudioSource a1;
    // Start is called before the first frame update
    void Start()
    {
        inv = GetComponentInParent<Control_Inventory>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (onCooldown) Cooldown(); 
    }

    public void Ready()
    {
        anim.SetBool("isReady", true);
    }

    public void Shoot(GameObject t)
    {
        a1.Play();
        // Captured now, so a target that moves before Fire runs is aimed at where it was.
        toTarget = t.transform.position - fakeBullet.transform.position;
        anim.SetBool("isFire", true);
        anim.SetBool("isReady", false);
    }

    public void Fire()
    {
        onCooldown = true;
        coolCount = coolMax;
        GameObject s = Instantiate(seed, fakeBullet.transform.position, fakeBullet.transform.rotation);
        fakeBullet.SetActive(false);
        // tOn is handed to the seed, which splits into three when it is set.
        s.GetComponent<Slingshot_Seed>().BulletInfo(toTarget.normalized, damage, tOn);
        anim.SetBool("isFire", false);
    }

    private void Cooldown()
    {
        if (coolCount >= 0)
        {
            coolCount -= Time.deltaTime;
        }
        else
        {
            if (inv.GetAmmo() > 0)
            {
                // The stone model reappears only if ammo remains.
                fakeBullet.SetActive(true);
            }
            onCooldown = false;
        }
    }

    public void hasStone(bool b)
    {
        fakeBullet.SetActive(b);
    }
}
