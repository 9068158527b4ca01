using UnityEngine;

/// <summary>
/// Sits on a child of the boss: Boss comes from a parent, and this object needs its own Animator
/// and AudioSource.
/// </summary>
public class PopUpPassThrough : MonoBehaviour
{
    private GameObject lavaball;
    public Transform spawnPoint;
    private Entity_Player enPlay;
    private Enemy_GML Boss;
    private AudioSource AS;
    public AudioClip Angry;
    public AudioClip HvyBreath;
    public AudioClip Spit;
    private Animator RoomAnim;
    private Animator anim;
    [SerializeField]
    private HUDTrigger endTrigger;
    
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        Boss = GetComponentInParent<Enemy_GML>();
        enPlay = FindObjectOfType<Entity_Player>();
        AS = GetComponent<AudioSource>();
        // A Lava object must exist in the scene, or this line throws.
        RoomAnim = FindObjectOfType<Lava>().GetComponentInParent<Animator>();
    }
    
    /// <summary>
    /// Must be called before LongFire or ShortFire, because lavaball is only set here.
    /// </summary>
    public void SetProjectile(GameObject a)
    {
        lavaball = a;
    }
    
    public void LongFire()
    {
        SpitSound();
        // The clone is created as a child of spawnPoint.
        GameObject clone = Instantiate(lavaball, spawnPoint);
        clone.GetComponent<MoveLavaBall>().SetTarget();
        
    }

    //Short fire attack. Like the long fire attack, but sent toward a random target.
    public void ShortFire()
    {
        SpitSound();
        GameObject clone = Instantiate(lavaball, spawnPoint);
        clone.GetComponent<MoveLavaBall>().RandomTarget();
    }
    
    public void EndAttack()
    {
    }

    public void EndTired()
    {
    }

    public void StartEruption()
    {
    }

    public void SetVulnerable(bool b)
    {
    }

    //Engages the GML into an enraged algorithm for harder attacks if GML gets too close to player instead of using the FSM.
    public void OnTriggerEnter(Collider col)
    {
        // Objects carrying an Item component are ignored even if they also have Entity_Player.
        if (col.GetComponent<Entity_Player>() && !col.GetComponent<Item>())
        {
            Debug.Log("Player Is Close to Active GML");
            anim.SetBool("Melee", true);
            // Gears are stopped only on entry; leaving clears only the Melee flag.
            Boss.StopGears();
        }
    }

    //Takes away enraged state of GML and returns to FSM.
    public void OnTriggerExit(Collider col)
    {
        if (col.GetComponent<Entity_Player>() && !col.GetComponent<Item>())
        {
            anim.SetBool("Melee", false);
        }
    }

    //Set of SFX for the GML.
    public void AngrySound()
    {
        Debug.Log("Playing Angry Noise");
        AS.PlayOneShot(Angry);
    }

    public void TiredSound()
    {
        Debug.Log("Playing Tired Noise");
        AS.PlayOneShot(HvyBreath);
    }

    public void SpitSound()
    {
        Debug.Log("Playing Spit Noise");
        AS.PlayOneShot(Spit);
    }
    /// <summary>
    /// endTrigger must be assigned in the Inspector.
    /// </summary>
    public void EndLevel()
    {
        Debug.Log("PopUpPassThrough sent initial signal to end level");
        endTrigger.ObjectiveComplete();
    }
}
