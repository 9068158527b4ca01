using UnityEngine;

/// <summary>
/// Marker component on an enemy's axe; a raised Shield plays its sound when one enters.
/// </summary>
public class Axe : MonoBehaviour
{
}
