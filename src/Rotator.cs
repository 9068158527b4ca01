using UnityEngine;

public class Rotator : MonoBehaviour
{
    Transform Airship;

    // Start is called before the first frame update
    void Start()
    {
        // Null when no AirshipPassthrough exists in the scene.
        Airship = FindObjectOfType<AirshipPassthrough>()?.transform;
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(Airship);
    }
}
