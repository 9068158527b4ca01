using UnityEngine;

/// <summary>
/// The lock-on control. The menus and the HUD switch it off while they are open.
/// </summary>
public class Control_Zlock : MonoBehaviour
{
}
