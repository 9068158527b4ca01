using UnityEngine;

/// <summary>
/// Marker component on an Enemy_Blocker's shield; sword swings and seeds stop at it.
/// </summary>
public class BlockerShield : MonoBehaviour
{
}
