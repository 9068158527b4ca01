using UnityEngine;

/// <summary>
/// The player's controller. It keeps the player on the ground through the CharacterController,
/// and its Start is where the player arrives in a scene: back at the save after a checkpoint
/// reload, or recorded as the start of a new level.
/// </summary>
public class Control_Player : MonoBehaviour
{
    public bool onGround = false;
    public bool busy = false;
    public bool stunned = false;
    public bool zLocked = false;
    public AudioSource a1; // sword swing sound
    public float fallSpeed = 10f;
    private CharacterController controller;

    // Start is called before the first frame update
    void Start()
    {
        controller = GetComponent<CharacterController>();
        GameMaster gm = FindObjectOfType<GameMaster>();
        if (gm.DidReset())
        {
            gm.PlayerCheckpoint(gameObject);
        }
        else if (gm.NextLevel())
        {
            gm.SaveNewLevel();
        }
    }

    // Update is called once per frame
    void Update()
    {
        controller.Move(Vector3.down * fallSpeed * Time.deltaTime);
        onGround = controller.isGrounded;
    }

    public bool AmIOnGround()
    {
        return onGround;
    }

    public void NotOnGround()
    {
        onGround = false;
    }

    public void SetBusy(bool b)
    {
        busy = b;
    }

    // Called when the slingshot has been put away.
    public void SlingRevert()
    {
        FindObjectOfType<Camera_Perspectives>().StartThird();
    }
}
