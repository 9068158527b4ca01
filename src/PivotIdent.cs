using UnityEngine;

/// <summary>
/// Holds no state or logic; it only adds a component type.
/// </summary>
public class PivotIdent : MonoBehaviour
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
