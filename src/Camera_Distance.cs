using UnityEngine;

/// <summary>
/// Marker component on the player's camera rig; Checkpoint finds the camera through it.
/// </summary>
public class Camera_Distance : MonoBehaviour
{
}
