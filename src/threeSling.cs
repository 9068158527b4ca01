using UnityEngine;

/// <summary>
/// Empty component, so it adds no behaviour.
/// </summary>
public class threeSling : MonoBehaviour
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
