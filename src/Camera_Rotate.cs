using UnityEngine;

/// <summary>
/// The third-person camera. It follows the player at a fixed offset, and can be put back behind
/// the player.
/// </summary>
public class Camera_Rotate : MonoBehaviour
{
    public float lookSense = 1f;
    public float distance = 5f;
    public float height = 2f;
    private Transform player;
    private Vector3 offset;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Control_Player>().transform;
        PlayerLook();
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = player.position + offset;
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
