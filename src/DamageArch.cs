using UnityEngine;

public class DamageArch : MonoBehaviour
{
     public Entity_Player enPlay;
    // Start is called before the first frame update
    public void Start()
    {
        enPlay = FindObjectOfType<Entity_Player>();
    }
    /// <summary>
    /// Deals 2 damage every physics step the player stays inside. Colliders that also carry Item
    /// are ignored.
    /// </summary>
    public void OnTriggerStay(Collider col)
    {
        if (col.GetComponent<Entity_Player>() && !col.GetComponent<Item>()) //Collider with the player and trigger is active 
        {
            enPlay.eDamaged(2);
        }
    }
}
