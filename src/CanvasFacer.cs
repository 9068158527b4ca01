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
    // Points the canvas's forward axis at the camera each frame so it stays turned toward the
    // view.
    transform.LookAt(Cam);
  }
}
