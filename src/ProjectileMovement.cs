using UnityEngine;

/// <summary>
/// Enemy shot. Flies in a straight line toward where its target was, hurts the player it reaches
/// and stops at a raised shield.
/// </summary>
public class ProjectileMovement : MonoBehaviour
{
    public float speed = 10f;
    public int damage = 1;
    private Vector3 direction;

    public void SetTrajectory(Transform target)
    {
        AimAt(target.position);
    }

    protected void AimAt(Vector3 point)
    {
        direction = (point - transform.position).normalized;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += direction * speed * Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Shield>() && other.GetComponentInParent<Control_Shield>().CheckBlock())
        {
            Destroy(gameObject);
        }
        else if (other.GetComponentInParent<Entity_Player>())
        {
            other.GetComponentInParent<Entity_Player>().Damaged(damage, 1f);
            Destroy(gameObject);
        }
    }
}
