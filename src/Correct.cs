using UnityEngine;

/// <summary>
/// Marker component; a MazeTeleporter carrying it plays its sound.
/// </summary>
public class Correct : MonoBehaviour
{
}
