using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The action button: pushes the selected block, and climbs onto the selected ledge, either at once
/// or when the action key is pressed while the Climb prompt shows.
/// </summary>
public class Control_Actions : MonoBehaviour
{
    public enum ButtonState { None, Push, Climb }

    public GameObject selected;
    public GameObject itemInHands;
    public int curPrior = 0;
    public ButtonState curState = ButtonState.None;
    public bool isPushing = false;
    private GameObject pushed;
    private Control_Player player;

    // Start is called before the first frame update
    void Start()
    {
        player = GetComponent<Control_Player>();
    }

    // Update is called once per frame
    void Update()
    {
        if (curState == ButtonState.Climb && (Keyboard.current.numpad2Key.wasPressedThisFrame || (Gamepad.current != null && Gamepad.current.buttonNorth.wasPressedThisFrame)))
        {
            Climb();
        }
    }

    /// <summary>
    /// Starts pushing the selected block; calls while a push runs or the Climb prompt shows do nothing.
    /// </summary>
    public void Push()
    {
        if (isPushing || curState == ButtonState.Climb)
        {
            return;
        }
        isPushing = true;
        curState = ButtonState.Push;
        pushed = selected;
        pushed.SendMessage("toggleActivated");
    }

    public void EndPush()
    {
        if (!isPushing)
        {
            return;
        }
        isPushing = false;
        curState = ButtonState.None;
        pushed.SendMessage("toggleActivated");
    }

    /// <summary>
    /// A climb may start when the player is neither pushing nor busy; the Climb prompt then shows.
    /// </summary>
    public bool TryClimb()
    {
        if (isPushing || player.busy)
        {
            return false;
        }
        curState = ButtonState.Climb;
        return true;
    }

    // Puts the player on top of the selected object.
    public void Climb()
    {
        Bounds ledge = selected.GetComponent<Collider>().bounds;
        float halfHeight = GetComponent<CharacterController>().height / 2f;
        transform.position = new Vector3(ledge.center.x, ledge.max.y + halfHeight, ledge.center.z);
        ForceReadyNone();
    }

    // Clears the prompt, ending a push that is still running.
    public void ForceReadyNone()
    {
        EndPush();
        curState = ButtonState.None;
        curPrior = 0;
    }
}
