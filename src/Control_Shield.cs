using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Sits above the player's Shield collider. The shield is raised while its key is held.
/// </summary>
public class Control_Shield : MonoBehaviour
{
    private bool raised = false;

    // Update is called once per frame
    void Update()
    {
        raised = Keyboard.current.numpad3Key.isPressed || (Gamepad.current != null && Gamepad.current.buttonWest.isPressed);
    }

    public bool CheckBlock()
    {
        return raised;
    }
}
