using UnityEngine;

/// <summary>
/// Marker component; blasts skip colliders that carry it.
/// </summary>
public class Item : MonoBehaviour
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
