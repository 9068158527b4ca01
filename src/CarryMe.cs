using UnityEngine;

/// <summary>
/// Marker component on an object the player can carry; seeds pass through it.
/// </summary>
public class CarryMe : MonoBehaviour
{
}
