using UnityEngine;

/// <summary>
/// The lava boss. Its PopUpPassThrough child spits the lava ball handed to it here.
/// </summary>
public class Enemy_GML : Entity_Enemy
{
    public GameObject lavaBall;
    public AudioSource gears;

    public override void Start()
    {
        myStats = new Entity.stats(3, 1, 5, false);
        GetComponentInChildren<PopUpPassThrough>().SetProjectile(lavaBall);
        base.Start();
    }

    public void StopGears()
    {
        gears.Stop();
    }
}
