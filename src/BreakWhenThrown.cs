using UnityEngine;

/// <summary>
/// Sits beside VaseContain. Breaking removes the vase and leaves the pickup that VaseContain chose.
/// Once thrown, it breaks on the first thing it hits.
/// </summary>
public class BreakWhenThrown : MonoBehaviour
{
    public bool thrown = false;

    private void OnCollisionEnter(Collision other)
    {
        if (thrown)
        {
            Break();
        }
    }

    public void Break()
    {
        VaseContain vase = GetComponent<VaseContain>();
        if (vase.GetIndex() < vase.vaseSpawns.Length)
        {
            Instantiate(vase.vaseSpawns[vase.GetIndex()], transform.position, transform.rotation);
        }
        Destroy(gameObject);
    }
}
