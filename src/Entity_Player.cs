using UnityEngine;

public class Entity_Player : Entity
{
    /// <summary>
    /// Seconds between two hurts from a hazard the player stays inside.
    /// </summary>
    public float hazardPace = 1f;

    // Set in Awake, because GameMaster may restore the stats from Control_Player's Start.
    void Awake()
    {
        myStats = new Entity.stats(1, 1, 3, false);
    }

    /// <summary>
    /// Hazard damage. Hazards call it on every physics step, so after each hurt the player is
    /// safe for hazardPace seconds.
    /// </summary>
    public void eDamaged(int i)
    {
        Damaged(i, hazardPace);
    }

    /// <summary>
    /// Shows the game-over screen and takes away the player's control.
    /// </summary>
    public override void Die()
    {
        base.Die();
        GetComponent<Control_Player>().enabled = false;
        FindObjectOfType<GameOverScreen>().gameOverUI.SetActive(true);
    }

    // One more heart container, filled.
    public void AddOneHeart()
    {
        myStats.maxHearts++;
        myStats.curHearts += 4;
    }
}
