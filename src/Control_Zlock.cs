using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The lock-on control. While its key is held (numpad 4, the gamepad's left trigger) it locks on
/// to the nearest living enemy within range in front of the player, readies the ZSling and fires
/// it at the target on the shot keys. The menus and the HUD switch it off while they are open.
/// </summary>
public class Control_Zlock : MonoBehaviour
{
    public float range = 15f;
    private Control_Player player;
    private Control_Inventory inv;
    private Camera_Perspectives camPer;
    private ZSling zSling;
    private Entity_Enemy target;

    // Start is called before the first frame update
    void Start()
    {
        player = GetComponent<Control_Player>();
        inv = GetComponent<Control_Inventory>();
        camPer = FindObjectOfType<Camera_Perspectives>();
        zSling = GetComponentInChildren<ZSling>(true);
    }

    // Update is called once per frame
    void Update()
    {
        Keyboard keyboard = Keyboard.current;
        Gamepad gamepad = Gamepad.current;
        bool held = keyboard.numpad4Key.isPressed || (gamepad != null && gamepad.leftTrigger.isPressed);
        // A defeated enemy is no longer active and enabled.
        if (!held || (target != null && !target.isActiveAndEnabled))
        {
            target = null;
        }
        else if (target == null)
        {
            target = Nearest();
            if (target != null)
            {
                zSling.Ready();
            }
        }
        player.zLocked = camPer.isZlock = target != null;
        if (target == null || zSling.onCooldown)
        {
            return;
        }

        // Slingshot's rules: one seed for a single shot, the upgrade and three seeds for a triple.
        bool single = Camera_Perspectives.SingleShotPressed();
        bool triple = Camera_Perspectives.TripleShotPressed();
        if (single && inv.GetAmmo() > 0 || triple && inv.CheckTriple() && inv.GetAmmo() > 2)
        {
            zSling.tOn = !single;
            zSling.Shoot(target.gameObject);
        }
    }

    // The nearest living enemy within range, ahead of the player.
    private Entity_Enemy Nearest()
    {
        Entity_Enemy nearest = null;
        float best = range;
        foreach (Entity_Enemy e in FindObjectsOfType<Entity_Enemy>())
        {
            Vector3 toEnemy = e.transform.position - transform.position;
            if (e.isActiveAndEnabled && toEnemy.magnitude <= best && Vector3.Dot(transform.forward, toEnemy) > 0f)
            {
                nearest = e;
                best = toEnemy.magnitude;
            }
        }
        return nearest;
    }
}
