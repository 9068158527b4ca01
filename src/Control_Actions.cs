using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The action button: pushes the selected block, and climbs onto the selected ledge, either at once
/// or when the action key is pressed while the Climb prompt shows. With nothing prompted, the action
/// key (numpad 2, gamepad north) picks up the nearest CarryMe object and throws it on the next
/// press; the bomb key (numpad 7, right shoulder) takes a lit bomb from the bag into empty hands.
/// </summary>
public class Control_Actions : MonoBehaviour
{
    public enum ButtonState { None, Push, Climb }

    public GameObject selected;
    public GameObject itemInHands;
    public int curPrior = 0;
    public ButtonState curState = ButtonState.None;
    public bool isPushing = false;
    public GameObject bombPrefab;
    public float reach = 1.5f;
    public float holdHeight = 1.5f;
    public float throwSpeed = 10f;
    private GameObject pushed;
    private Control_Player player;
    private Control_Inventory inv;

    // Start is called before the first frame update
    void Start()
    {
        player = GetComponent<Control_Player>();
        inv = GetComponent<Control_Inventory>();
    }

    // Update is called once per frame
    void Update()
    {
        bool action = Keyboard.current.numpad2Key.wasPressedThisFrame || (Gamepad.current != null && Gamepad.current.buttonNorth.wasPressedThisFrame);
        bool bomb = Keyboard.current.numpad7Key.wasPressedThisFrame || (Gamepad.current != null && Gamepad.current.rightShoulder.wasPressedThisFrame);
        if (curState == ButtonState.Climb && action)
        {
            Climb();
        }
        else if (curState == ButtonState.None && !isPushing && action)
        {
            if (itemInHands != null)
            {
                Throw();
            }
            else
            {
                PickUp();
            }
        }
        else if (bomb && itemInHands == null && inv.GetBombs() > 0)
        {
            inv.SetBombs(inv.GetBombs() - 1);
            GameObject lit = Instantiate(bombPrefab, transform.position, transform.rotation);
            lit.GetComponent<Bomb>().LightFuse();
            Hold(lit);
        }
    }

    // The nearest CarryMe object within reach, if any, goes into the hands.
    private void PickUp()
    {
        float best = reach;
        foreach (CarryMe c in FindObjectsOfType<CarryMe>())
        {
            float d = Vector3.Distance(c.transform.position, transform.position);
            if (d <= best)
            {
                best = d;
                itemInHands = c.gameObject;
            }
        }
        if (itemInHands != null)
        {
            Hold(itemInHands);
        }
    }

    // Held above the player, moving with them and not by physics.
    private void Hold(GameObject item)
    {
        itemInHands = item;
        item.GetComponent<Rigidbody>().isKinematic = true;
        item.transform.SetParent(transform);
        item.transform.localPosition = Vector3.up * holdHeight;
    }

    private void Throw()
    {
        GameObject item = itemInHands;
        itemInHands = null;
        item.transform.SetParent(null);
        Rigidbody body = item.GetComponent<Rigidbody>();
        body.isKinematic = false;
        body.velocity = transform.forward * throwSpeed;
        if (item.GetComponent<BreakWhenThrown>())
        {
            item.GetComponent<BreakWhenThrown>().thrown = true;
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
