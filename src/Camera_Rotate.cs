using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The third-person camera. It follows the player at a fixed offset, turns around the player by
/// the right stick, and can be put back behind the player. While the slingshot is up the view is
/// Camera_Perspectives' first-person one.
/// </summary>
public class Camera_Rotate : MonoBehaviour
{
    public float lookSense = 1f;
    public float distance = 5f;
    public float height = 2f;
    /// <summary>
    /// Degrees per second at full stick and a lookSense of 1.
    /// </summary>
    public float turnSpeed = 90f;
    private Transform player;
    private Vector3 offset;
    private Camera_Perspectives camPer;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Control_Player>().transform;
        camPer = GetComponent<Camera_Perspectives>();
        PlayerLook();
    }

    // Update is called once per frame
    void Update()
    {
        if (camPer.isFirstPerson)
        {
            return;
        }
        float turn = Gamepad.current == null ? 0f : Gamepad.current.rightStick.x.ReadValue() * turnSpeed * lookSense * Time.deltaTime;
        offset = Quaternion.Euler(0f, turn, 0f) * offset;
        transform.position = player.position + offset;
        if (turn != 0f)
        {
            transform.LookAt(player);
        }
    }

    public float GetLookSense()
    {
        return lookSense;
    }

    public void SetLookSense(float s)
    {
        lookSense = s;
    }

    // Behind the player, looking at them.
    public void PlayerLook()
    {
        offset = -player.forward * distance + Vector3.up * height;
        transform.position = player.position + offset;
        transform.LookAt(player);
    }

    // Swings the camera behind the player as the player is turned.
    public void RotateCam(bool b)
    {
        if (b)
        {
            PlayerLook();
        }
    }
}
