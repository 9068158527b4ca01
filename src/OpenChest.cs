/*
 * Opens a chest. Open readies the camera through the LookAtThis child, grants the reward chosen in
 * the inspector, and plays an award animation for three of the reward types. Reward adds to the
 * inventory according to the first matching component found on the reward object. TurnOffReward
 * hides the reward display objects under the animator.
 */
using UnityEngine;

public class OpenChest : MonoBehaviour
{
    private AudioSource chestJingle;

    private Control_Player conPlay;
    private Control_Zlock conZlock;
    private LookAtThis lookAt;
    private Control_Inventory inv;
    private Entity_Player pEnt;
    private Animator anim;

    public GameObject fakeSling, fakeAmmo, fakeHealth, fakeBomb, fakeBombBag, fakeSeedBowl, fakeHealthUpgrade,reward;
    // Start is called before the first frame update
    void Start()
    {
        // Start needs a Control_Inventory in the scene, and the Entity_Player is expected on that
        // same object.
        chestJingle = GetComponent<AudioSource>();
        lookAt = GetComponentInChildren<LookAtThis>();
        inv = FindObjectOfType<Control_Inventory>();
        pEnt = inv.GetComponent<Entity_Player>();
        anim = GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Open()
    {
        CamReady();
        Reward();
        // The reward is matched by reference against the fake objects. Any other reward gets no
        // animation.
        if (reward == fakeHealthUpgrade)
        {
            anim.Play("AwardHeart");   
        }
        else if (reward == fakeBombBag)
        {
            anim.Play("AwardBomb");
        }
        else if (reward == fakeSeedBowl)
        {
            anim.Play("AwardAmmo");
        }
        
        
    }

    public void Reward()
    {
        chestJingle.Play();
        // The checks run in order, and only the first component found grants anything.
        if (reward.GetComponent<Slingshot>())
        {
            // The first slingshot reward unlocks the triple shot, and any later one gives 5 ammo
            // instead.
            if (!inv.CheckTriple())
            {
                inv.TripleReceived();
            }
            else
            {
                inv.AddAmmo(5);
            }
            
        }
        
        else if (reward.GetComponent<AmmoPickup>())
        {
            inv.AddAmmo(5);
        }

        else if (reward.GetComponent<BombPickup>())
        {
            inv.AddBombs(4);
        }

        else if(reward.GetComponent<BombBag>())
        {
            // The maximum is raised before the count so that filling to 12 fits the new cap.
            inv.SetMaxBombs(12);
            inv.SetBombs(12);
        }

        else if(reward.GetComponent<SeedBowl>())
        {
            inv.SetMaxSeeds(30);
            inv.SetAmmo(30);
        }

        else if(reward.GetComponent<HealthUpgrade>())
        {
            pEnt.AddOneHeart();
        }
    }

    public void TurnOffReward()
    {
        // Children 0, 1 and 3 are hidden. Child 2 is left as it is.
        anim.transform.GetChild(0).gameObject.SetActive(false);
        anim.transform.GetChild(1).gameObject.SetActive(false);
        anim.transform.GetChild(3).gameObject.SetActive(false);
    }

    public void CamReady()
    {
        lookAt.Ready();
    }

}
