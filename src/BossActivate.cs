using UnityEngine;

public class BossActivate : MonoBehaviour
{
     public Animator bossObject;

     public LookAtThis look;

     public GameObject ringEffect;

     public GameObject ringCollision;

     public AudioSource bgm;

     public AudioClip bossBGM;

     public GameObject boss;

     public GameObject tPoint;

     public Control_Player player;

    // Start is called before the first frame update
    void Start()
    {
        // The boss stays hidden until this trigger reveals it.
        boss.SetActive(false);
    }

    /// <summary>
    /// One-time boss start. It shows the boss, enables the ring visuals and collision, swaps music,
    /// moves the player to tPoint, then destroys this trigger.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Entity_Player>())
        {
            //Turn on boss visibility
            boss.SetActive(true);
            bossObject.SetBool("isActive", true);

            //Activate ring effect
            ringEffect.SetActive(true);

            //Activate boss room detection from ring
            ringCollision.SetActive(true);

            //Switch BGM
            bgm.Stop();
            player.transform.position = tPoint.transform.position;
            // PlayOneShot ignores the source's loop setting, so the boss track plays once.
            bgm.PlayOneShot(bossBGM);

            look.Ready();

            //delete the old trigger
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
