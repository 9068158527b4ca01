using UnityEngine;

/// <summary>
/// Marker component: a Checkpoint carrying it stays after activation and can save again on every
/// entry.
/// </summary>
public class DontDestroy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
