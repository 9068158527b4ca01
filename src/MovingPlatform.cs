/*
 * Moves a Rigidbody platform between startPoint and endPoint every physics step. It also carries a
 * player's CharacterController that stays in its trigger along with the platform's velocity. cc is
 * captured on entry and used while the player stays.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public float travelTime = 0.03f;

    public Transform startPoint;
    public Transform endPoint;

    Rigidbody rb;
    Vector3 currentPos;
    CharacterController cc;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        // Vector3.Lerp clamps its factor to 0..1, so a cosine of 1 gives endPoint, and any
        // negative cosine holds the platform at startPoint.
        currentPos = Vector3.Lerp(startPoint.position, endPoint.position, Mathf.Cos(Time.time / Time.deltaTime * travelTime));
        rb.MovePosition(currentPos);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.gameObject.GetComponent<Entity_Player>())
        {
            cc = other.GetComponent<CharacterController>();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.transform.gameObject.GetComponent<Entity_Player>())
        {
            // Shifts the controller by this frame's share of the platform velocity.
            cc.Move(rb.velocity * Time.deltaTime);
        }
    }

}
