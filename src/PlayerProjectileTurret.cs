using UnityEngine;

/// <summary>
/// The turret's shot, which flies and hurts like any enemy shot.
/// </summary>
public class PlayerProjectileTurret : ProjectileMovement
{
}
