using UnityEngine;

/// <summary>
/// Base of the player and the enemies. Hearts count quarters: an entity with maxHearts 3 starts
/// with 12.
/// </summary>
public class Entity : MonoBehaviour
{
    public class stats
    {
        public int str, def, lvl;
        public bool idle;
        public int curHearts;
        public int maxHearts;
        public bool timedInvincible;

        // lvl is the number of full heart containers, and every one starts filled.
        public stats(int str, int def, int lvl, bool idle)
        {
            this.str = str;
            this.def = def;
            this.lvl = lvl;
            this.idle = idle;
            maxHearts = lvl;
            curHearts = maxHearts * 4;
        }
    }

    public stats myStats;
    public Animator anim;
    public bool noSworddmg, noSlingshotdmg, noBombdmg;
    public LayerMask obstacles;

    private bool invincible = false;
    private float invincibleTime = 0f;
    private HUDTrigger hitCheckpoint;

    // Start is called before the first frame update
    public virtual void Start()
    {
        if (anim == null)
        {
            anim = GetComponentInParent<Animator>();
        }
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Timed invincibility runs on game time, so it waits while the game is paused.
        if (myStats.timedInvincible)
        {
            invincibleTime -= Time.deltaTime;
            if (invincibleTime <= 0f)
            {
                myStats.timedInvincible = false;
            }
        }
    }

    /// <summary>
    /// Takes i quarters unless invincible or already dead. The first hit that lands tells the
    /// HUDTrigger registered through AmHitCheckpoint.
    /// </summary>
    public virtual void Damaged(int i)
    {
        if (invincible || myStats.timedInvincible || myStats.curHearts <= 0)
        {
            return;
        }
        myStats.curHearts -= i;

        if (hitCheckpoint != null)
        {
            HUDTrigger hut = hitCheckpoint;
            hitCheckpoint = null;
            hut.EnemyWasHit();
        }

        if (myStats.curHearts <= 0)
        {
            myStats.curHearts = 0;
            Die();
        }
    }

    /// <summary>
    /// Damage, then, if it landed, t seconds in which no damage lands.
    /// </summary>
    public void Damaged(int i, float t)
    {
        int before = myStats.curHearts;
        Damaged(i);
        if (myStats.curHearts < before)
        {
            myStats.timedInvincible = true;
            invincibleTime = t;
        }
    }

    // A dead entity stops updating, so it no longer counts as active and enabled.
    public virtual void Die()
    {
        enabled = false;
    }

    public virtual void collisiondetected(Collider other)
    {
    }

    /// <summary>
    /// True when nothing on the obstacles layers lies between this entity and other.
    /// </summary>
    public virtual bool CheckLOS(GameObject other)
    {
        Vector3 direction = other.transform.position - transform.position;
        return !Physics.Raycast(transform.position, direction, direction.magnitude, obstacles);
    }

    public void ToggleInvincibility()
    {
        invincible = !invincible;
    }

    public void AmHitCheckpoint(HUDTrigger hud)
    {
        hitCheckpoint = hud;
    }
}
