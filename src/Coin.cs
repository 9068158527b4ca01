/*
 * Removes its own object when a collider named as the player body, a bomb clone or a seed bullet
 * clone enters its trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class Coin : MonoBehaviour
{
    public int theScore;
    public int theGoal;
    public Text scoreText;
    public ShowText sText;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.name == "PlayerBody" || other.gameObject.name == "Bomb(Clone)" || other.gameObject.name == "Seed_Bullet(Clone)")
        {
            Destroy(gameObject);
        }
    }
}
