/*
 * Moves a Rigidbody platform back and forth between startPoint and endPoint on a smooth cosine
 * cycle. It also carries a player's CharacterController that stays in its trigger along with the
 * platform's velocity. cc is captured on entry and used while the player stays.
 */
using UnityEngine;

public class Platformer : MonoBehaviour
{
    public float travelTime = 10000.0f;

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
        // The factor is 0.5 - 0.5·cos(2πt/travelTime), which runs 0→1→0 once every travelTime
        // seconds. With 10000, t=0 gives startPoint and t=5000 gives endPoint.
        currentPos = Vector3.Lerp(startPoint.position, endPoint.position, Mathf.Cos((Time.time / travelTime) * (Mathf.PI * 2)) * -0.5f + 0.5f);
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
