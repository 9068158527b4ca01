using UnityEngine;

/// <summary>
/// Raycasts from the side opposite the occupied trigger to tell the pusher when a wall, enemy or
/// vase is within rayLength.
/// </summary>
public class STOP : MonoBehaviour
{
    public GameObject forwardStop;
    public GameObject rightStop; // These are the rays that stop movement if walls are too close
    public GameObject backStop;
    public GameObject leftStop;

    public GameObject forwardStop2;
    public GameObject rightStop2; // These are the rays that stop movement if walls are too close
    public GameObject backStop2;
    public GameObject leftStop2;

    public GameObject forwardStop3;
    public GameObject rightStop3; // These are the rays that stop movement if walls are too close
    public GameObject backStop3;
    public GameObject leftStop3;

    public GameObject forwardTrigger;
    public GameObject rightTrigger;
    public GameObject backTrigger;
    public GameObject leftTrigger;

    Control_Actions ActionButton;
    GameObject rayOrigin;
    GameObject rayOrigin2;
    GameObject rayOrigin3;
    GameObject player;

    /// <summary>
    /// Rays are 2 units long; DrawRay below draws only 1 unit because it uses the unscaled forward.
    /// </summary>
    int rayLength = 2;

    private bool stop;

    private bool triggerStop = false;

    public LayerMask objects;

    // Start is called before the first frame update
    void Start()
    {
        ActionButton = FindObjectOfType<Control_Actions>();
        player = FindObjectOfType<Control_Actions>().gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // stop is recomputed every frame: true only while pushing from a trigger with an obstacle
        // before one of the rays, so a stop from an earlier push does not end the next one.
        stop = false;
        if ((forwardTrigger.GetComponent<RotateToFace>().inThisTrigger == true || rightTrigger.GetComponent<RotateToFace>().inThisTrigger == true || backTrigger.GetComponent<RotateToFace>().inThisTrigger == true || leftTrigger.GetComponent<RotateToFace>().inThisTrigger == true) && ActionButton.isPushing)
        {
            if (forwardTrigger.GetComponent<RotateToFace>().inThisTrigger == true)
            {
                rayOrigin = forwardStop;
                rayOrigin2 = forwardStop2;
                rayOrigin3 = forwardStop3;
            }
            if (rightTrigger.GetComponent<RotateToFace>().inThisTrigger == true)
            {
                rayOrigin = rightStop;
                rayOrigin2 = rightStop2;
                rayOrigin3 = rightStop3;
            }
            if (backTrigger.GetComponent<RotateToFace>().inThisTrigger == true)
            {
                rayOrigin = backStop;
                rayOrigin2 = backStop2;
                rayOrigin3 = backStop3;
            }
            if (leftTrigger.GetComponent<RotateToFace>().inThisTrigger == true)
            {
                rayOrigin = leftStop;
                rayOrigin2 = leftStop2;
                rayOrigin3 = leftStop3;
            }

            Debug.DrawRay(rayOrigin.transform.position, rayOrigin.transform.forward, Color.red, 0.1f); // mid ray
            Debug.DrawRay(rayOrigin2.transform.position, rayOrigin2.transform.forward, Color.red, 0.1f); // top right
            Debug.DrawRay(rayOrigin3.transform.position, rayOrigin3.transform.forward, Color.red, 0.1f); // bottom right

            // Each ray is checked; stop is set when any of them hits an obstacle.
            if (Physics.Raycast(rayOrigin.transform.position, rayOrigin.transform.forward, out RaycastHit hitInfo, rayLength))
            {
                // Enemies and vases are found through parents so hits on child colliders still
                // count.
                if (hitInfo.collider.gameObject.GetComponent<MeWall>() || hitInfo.collider.gameObject.GetComponentInParent<Entity_Enemy>() || hitInfo.collider.gameObject.GetComponentInParent<VaseContain>())
                {
                    Debug.Log("Stop!");
                    stop = true;
                }
            }
            if (Physics.Raycast(rayOrigin2.transform.position, rayOrigin2.transform.forward, out RaycastHit hitInfo2, rayLength))
            {
                if (hitInfo2.collider.gameObject.GetComponent<MeWall>() || hitInfo2.collider.gameObject.GetComponentInParent<Entity_Enemy>() || hitInfo2.collider.gameObject.GetComponentInParent<VaseContain>())
                {
                    Debug.Log("Stop!");
                    stop = true;
                }
            }
            if (Physics.Raycast(rayOrigin3.transform.position, rayOrigin3.transform.forward, out RaycastHit hitInfo3, rayLength))
            {
                if (hitInfo3.collider.gameObject.GetComponent<MeWall>() || hitInfo3.collider.gameObject.GetComponentInParent<Entity_Enemy>() || hitInfo3.collider.gameObject.GetComponentInParent<VaseContain>())
                {
                    Debug.Log("Stop!");
                    stop = true;
                }
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject != player && ActionButton.selected != null)
        {
            if (other.GetComponentInParent<Entity_Enemy>() && !other.GetComponent<IgnoreCollision>() && gameObject.GetComponent<BoxCollider>() == ActionButton.selected.GetComponent<BoxCollider>())
            {
                Debug.Log("You may go.");
                triggerStop = false;
            }
        }
    }

    /// <summary>
    /// Returns the result from the last Update; it can lag one frame behind physics.
    /// </summary>
    public bool stopme()
    {
        return stop;
    }
}
