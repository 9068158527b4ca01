using UnityEngine;

/// <summary>
/// The lava boss's spit: a shot sent at the player or at a random spot near the player, gone after
/// lifeTime seconds.
/// </summary>
public class MoveLavaBall : ProjectileMovement
{
    public float spread = 5f;
    public float lifeTime = 3f;

    public void SetTarget()
    {
        SetTrajectory(FindObjectOfType<Entity_Player>().transform);
        Destroy(gameObject, lifeTime);
    }

    public void RandomTarget()
    {
        Vector3 playerPos = FindObjectOfType<Entity_Player>().transform.position;
        AimAt(playerPos + new Vector3(Random.Range(-spread, spread), 0, Random.Range(-spread, spread)));
        Destroy(gameObject, lifeTime);
    }
}
