using UnityEngine;

public class ShieldDetector : MonoBehaviour
{
    private Entity_Enemy cntl;
    // Start is called before the first frame update
    void Start()
    {
        cntl = GetComponentInParent<Entity_Enemy>();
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
                cntl.Blocked(true);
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
            cntl.Blocked(false);
        }
    }
}
