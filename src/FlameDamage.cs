using UnityEngine;

public class FlameDamage : MonoBehaviour
{
    /**
     * Deals the damage to the player when the character collides with the flame object in the flame wall room.
     */
    private Entity_Player player;
    private void Start()
    {
        player = FindObjectOfType<Entity_Player>();
    }

    /**
     * Damages the player while the player stays in the hitbox.
     * @param Collider col, the player on impact with the hitbox.
     */
    public void OnTriggerStay(Collider col)
    {
        // Compares against the single player found at Start.
        if (col.gameObject == player.gameObject)
        {
            // Applied on every physics step the player stays inside.
            player.eDamaged(1);
        }
    }
}
