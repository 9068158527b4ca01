using UnityEngine;

/// <summary>
/// Enemy that guards with a BlockerShield child; the sword and seeds stop at the shield until a
/// bomb breaks the guard.
/// </summary>
public class Enemy_Blocker : Entity_Enemy
{
    public override void Start()
    {
        myStats = new Entity.stats(1, 1, 2, true);
        base.Start();
    }

    public void GuardBreak()
    {
        foreach (BlockerShield shield in GetComponentsInChildren<BlockerShield>())
        {
            shield.gameObject.SetActive(false);
        }
    }
}
