using UnityEngine;

public class TurretWall : MonoBehaviour
{
    void Start()
    {
        
    }

    /// <summary>
    /// Counts projectile-layer trigger hits; the wall is destroyed once the count reaches 2.
    /// </summary>
    public int count = 0;
    public void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("Projectile"))
        {
            count++;
        }
    }

    void Update()
    {
        // At least 2, so hits that arrive together before Update still destroy the wall.
        if(count >= 2)
        {
            Destroy(gameObject);
        }
    }
}
