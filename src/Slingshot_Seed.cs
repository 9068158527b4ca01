using UnityEngine;

/// <summary>
/// Seed projectile; subtracts one ammo when it spawns and damages the first enemy it enters.
/// </summary>
public class Slingshot_Seed : MonoBehaviour
{

    private int damage;
    //Sound Stuff
    public AudioClip impact;
    private AudioSource enemyHitSound;

    public GameObject seed;
    private bool DidDamage = false;

    // Start is called before the first frame update
    void Start()
    {
        //get audio source
        GetComponent<AudioSource>();

        // Runs once per seed, so a triple shot spends three ammo.
        FindObjectOfType<Control_Inventory>().MinusAmmo();

    }

    void Update()
    {
    }

    /// <summary>
    /// With t set, two extra seeds are spawned, their aim shifted to either side by 0.01 of its
    /// flat length, across the aim, and renormalised, each called with t false so they don't
    /// split again.
    /// </summary>
    public void BulletInfo(Vector3 v, int d, bool t) {
        damage = d;
        // Impulse of 50 times a unit direction gives every seed the same launch speed.
        this.GetComponent<Rigidbody>().AddForce(v * 50, ForceMode.Impulse);
        if ( t ) {
            Vector3 leftAim = v;
            Vector3 rightAim = v;
            leftAim.x = v.x - 0.01f * v.z;
            leftAim.z = v.z + 0.01f * v.x;
            leftAim.Normalize();
            GameObject leftBullet = Instantiate(seed, transform.position, transform.rotation);
            leftBullet.GetComponent<Slingshot_Seed>().BulletInfo(leftAim, damage, false);
            rightAim.x = v.x + 0.01f * v.z;
            rightAim.z = v.z - 0.01f * v.x;
            rightAim.Normalize();
            GameObject rightBullet = Instantiate(seed, transform.position, transform.rotation);
            rightBullet.GetComponent<Slingshot_Seed>().BulletInfo(rightAim, damage, false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // DidDamage stops a second trigger in the same frame from damaging again before destroy
        // takes effect.
        if (other.GetComponentInParent<Entity_Enemy>() && other.GetComponent<BlockerShield>() == false && other.gameObject.GetComponent<IgnoreCollision>() == false && DidDamage==false)
        {
            DidDamage = true;
            AudioSource.PlayClipAtPoint(impact, transform.position);
            other.GetComponentInParent<Entity_Enemy>().Damaged(damage);
            Debug.Log("Destroying seed for damaging " + other.name);
            Destroy(this.gameObject);
        }
            else if(other.GetComponent<VaseContain>())
        {
            other.GetComponent<BreakWhenThrown>().Break();

        }
        else if (other.gameObject.GetComponent<IgnoreCollision>() == false && other.GetComponent<CarryMe>() == false && other.GetComponentInParent<Entity_Player>() == false)
        {
            Debug.Log("Destroying seed for hitting " + other.name);
            Destroy(this.gameObject);
        }
    }
}
