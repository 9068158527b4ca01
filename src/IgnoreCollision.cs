using UnityEngine;

/// <summary>
/// Marker component; weapons and blasts pass over colliders that carry it.
/// </summary>
public class IgnoreCollision : MonoBehaviour
{
}
