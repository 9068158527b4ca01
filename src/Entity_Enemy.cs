using UnityEngine;

public class Entity_Enemy : Entity
{
    /// <summary>
    /// Place in GameMaster.enemies, or -1 when the GameMaster does not list this enemy.
    /// </summary>
    private int arraySlot = -1;
    public bool isBlocked = false;
    public BossHealthBar healthBar;

    public override void Start()
    {
        base.Start();
        if (healthBar != null)
        {
            healthBar.SetMaxHealth(myStats.curHearts);
        }
    }

    public void AssignArraySlot(int i)
    {
        arraySlot = i;
    }

    public override void Damaged(int i)
    {
        base.Damaged(i);
        if (healthBar != null)
        {
            healthBar.SetHealth(myStats.curHearts);
        }
    }

    /// <summary>
    /// Reports the defeat so the next checkpoint saves it.
    /// </summary>
    public override void Die()
    {
        GameMaster gm = FindObjectOfType<GameMaster>();
        if (gm != null && arraySlot >= 0)
        {
            gm.UpdateDefeats(arraySlot);
        }
        base.Die();
    }

    // Set by a ShieldDetector while the player's raised shield is in front of this enemy.
    public void Blocked(bool b)
    {
        isBlocked = b;
    }
}
