using UnityEngine;

/// <summary>
/// Tracks the target on X and Z only; its own Y height is kept, so it follows from a fixed
/// altitude.
/// </summary>
public class MiniMapFollow : MonoBehaviour
{
    public Transform target;
    // Start is called before the first frame update
    void Start()
    {
        transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);      
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);
    }
}
