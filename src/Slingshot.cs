/*
 * Drives the aimed slingshot from numpad keys or a gamepad: Update turns fire input into the
 * animator's isFire flag, and Fire spawns a seed aimed at whatever lies under the screen centre
 * and starts a one-second cooldown. Cooldown then runs each frame until it ends, showing the
 * loaded stone again if ammo remains. isTriple, chosen by the held keys, is passed on so a seed
 * can split into three. The camera keys hand off to third-person view.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Slingshot : MonoBehaviour
{    
    private Keyboard keyboard;
    private Gamepad gamepad;
    private Control_Actions actionButton;

    private Control_Inventory inv;
    public Control_Player player;
    private Camera_Perspectives camPer;

    public int damage = 1;

    private Camera cam;

    public GameObject FakeBullet;
    public GameObject tShot;
    public bool isTriple = false;
    public GameObject seed;
    private Animator anim;

    /// <summary>
    /// Set by Fire and cleared by Cooldown; while true, Update runs Cooldown instead of accepting
    /// fire input.
    /// </summary>
    private bool onCooldown;
    private float coolMax = 1f;
    public GameObject SpawnPoint;

    private float coolCount;
    public AudioSource a1;

    // Start is called before the first frame update
    void Start()
    {
        // camera reference
        cam = GetComponentInParent<Camera>();
        actionButton = FindObjectOfType<Control_Actions>();
        camPer = FindObjectOfType<Camera_Perspectives>();
        // this animator
        anim = GetComponent<Animator>();
        inv = FindObjectOfType<Control_Inventory>();
        
        keyboard = Keyboard.current;
        gamepad = Gamepad.current;

    }

    // Update is called once per frame
    void Update()
    {		
        // The gamepad branch also reads the keyboard; the other branch handles the keyboard only.
        if ( gamepad != null ) {
            if ( !onCooldown ) {
                // && binds before ||, so this reads as (single-shot press and at least 1 ammo) or
                // (triple key held, at least 3 ammo and triple unlocked).
                if ( (keyboard.numpad5Key.wasPressedThisFrame || gamepad.dpad.right.wasPressedThisFrame || gamepad.rightTrigger.wasPressedThisFrame) && inv.GetAmmo() > 0 || (keyboard.numpad6Key.isPressed || gamepad.dpad.down.isPressed) && inv.GetAmmo() > 2 && inv.CheckTriple() ) {
                    anim.SetBool("isFire", true);
                }
            } else {
                Cooldown();
            }
        
            if ( keyboard.numpad1Key.isPressed || gamepad.buttonSouth.isPressed || keyboard.numpad2Key.isPressed || gamepad.buttonEast.isPressed || keyboard.numpad3Key.isPressed || gamepad.buttonWest.isPressed ) {
                camPer.StartThird();
            }

            // Holding the single-shot input picks single mode, which wins if both inputs are held.
            if ( keyboard.numpad5Key.isPressed || gamepad.dpad.right.isPressed ) {
                isTriple = false;
            } else if ( ( keyboard.numpad6Key.isPressed || gamepad.dpad.down.isPressed ) && inv.CheckTriple() ) {
                isTriple = true;
                tShot.SetActive(true);
            }
        } else {
            if ( !onCooldown ) {
                if ( keyboard.numpad5Key.wasPressedThisFrame && inv.GetAmmo() > 0 || keyboard.numpad6Key.isPressed && inv.GetAmmo() > 2 && inv.CheckTriple() ) {
                    anim.SetBool("isFire", true);
                }
            } else {
                Cooldown();
            }
             // Keyboard only: releasing a fire key while the animator's isReady is set also fires,
             // under the same ammo rules.
             if ( !onCooldown && (keyboard.numpad5Key.wasReleasedThisFrame && anim.GetBool("isReady") && inv.GetAmmo() > 0 || keyboard.numpad6Key.wasReleasedThisFrame && anim.GetBool("isReady") && inv.GetAmmo() > 2 && inv.CheckTriple()) ) {
                anim.SetBool("isFire", true);
            }

            if ( keyboard.numpad1Key.isPressed || keyboard.numpad2Key.isPressed || keyboard.numpad3Key.isPressed ) {
                camPer.StartThird();
            }

            if ( keyboard.numpad5Key.isPressed ) {
                isTriple = false;
            } else if ( keyboard.numpad6Key.isPressed && inv.CheckTriple() ) {
                isTriple = true;
            }
        }
     }

    public void PutAway()
    {
        player.SlingRevert();
        anim.SetBool("isReady", false);
        anim.SetBool("isFire", false);
    }

    private void Fire()
    {
        a1.Play();
        Debug.Log("Firing ammo");
        onCooldown = true;
        coolCount = coolMax;
        FakeBullet.SetActive(false);
        anim.SetBool("isFire", false);
        // Viewport (0.5, 0.5) is the screen centre, so the seed flies toward the point under the
        // middle of the view.
        Ray centre = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;
        // If the ray hits nothing, such as the sky, the seed aims at a far point along it.
        if (!Physics.Raycast(centre, out hit)) hit.point = centre.GetPoint(1000f);
        GameObject b = Instantiate(seed, cam.transform.position, cam.transform.rotation);
        // The seed spawns at the camera, so this runs from the camera to the hit point; it is
        // normalized before use.
        Vector3 thisWay = hit.point - b.transform.position;
        // aim at center
        b.GetComponent<Slingshot_Seed>().BulletInfo(thisWay.normalized, damage, isTriple);
    }
        

    public void EndFire() {
        anim.SetBool("isFire", false);
    }

    private void Cooldown()
    {
        // With coolMax at 1, this counts down for about one second of frames; the stone model only
        // returns if ammo is left.
        if(coolCount >= 0)
        {
            coolCount -= Time.deltaTime;
        } else
        {
            if(inv.GetAmmo() > 0)
            {
                FakeBullet.SetActive(true);
            }
            onCooldown = false;
        }
    }

    public void hasStone(bool b) {
        FakeBullet.SetActive(b);
    }

}
