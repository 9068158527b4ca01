using UnityEngine;

public class CanvasFacer : MonoBehaviour
{
  Transform Cam;
  void Start()
  {
    Cam = FindObjectOfType<Camera_Rotate>().transform;
  }

  void Update()
  {
    // Points the canvas's forward axis away from the camera each frame, so its front faces the
    // view.
    transform.LookAt(2 * transform.position - Cam.position);
  }
}
