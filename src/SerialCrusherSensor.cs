/*
 * Empty marker component that SerialCrusher looks for under the player to identify the head.
 */
using UnityEngine;

public class SerialCrusherSensor : MonoBehaviour
{
}
