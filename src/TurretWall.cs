using UnityEngine;

public class TurretWall : MonoBehaviour
{
    void Start()
    {
        
    }

    /// <summary>
    /// Counts projectile-layer trigger hits; the wall is destroyed when the count reaches exactly
    /// 2.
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
        // An equality test; if two hits arrive before Update, count can pass 2 and the wall is
        // never destroyed.
        if(count == 2)
        {
            Destroy(gameObject);
        }
    }
}
