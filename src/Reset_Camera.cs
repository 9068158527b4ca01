using UnityEngine;

public class Reset_Camera : MonoBehaviour
{
    public Camera_Rotate cam;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame Tab is held, so the camera is reset repeatedly while the
        // key stays down.
        if(Input.GetKey(KeyCode.Tab))
        {
            cam.PlayerLook();
        }
    }
}
