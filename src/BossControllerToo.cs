using UnityEngine;

public class BossControllerToo : MonoBehaviour
{
    private Transform player;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Entity_Player>().transform;
    }

    /// <summary>
    /// Turns around the vertical axis only, so the boss stays upright.
    /// </summary>
    public void LookAtPlayer()
    {
        transform.LookAt(new Vector3(player.position.x, transform.position.y, player.position.z));
    }
}
