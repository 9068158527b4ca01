using UnityEngine;

/// <summary>
/// Both Unity callbacks have empty bodies, so this component adds no runtime behaviour.
/// </summary>
public class MedClimb : MonoBehaviour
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
