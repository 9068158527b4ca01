using UnityEngine;

public class ShieldDetector : MonoBehaviour
{
    private Entity_Enemy enemy;
    // Start is called before the first frame update
    void Start()
    {
        enemy = GetComponentInParent<Entity_Enemy>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Re-checked on every physics step, so raising the shield while already overlapping still
    /// counts as a block.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<Shield>())
        {
            if (other.GetComponentInParent<Control_Shield>().CheckBlock())
            {
                enemy.Blocked(true);
            }
        }
    }

    /// <summary>
    /// Blocked is cleared when the shield leaves, raised or not.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<Shield>())
        {
            enemy.Blocked(false);
        }
    }
}
