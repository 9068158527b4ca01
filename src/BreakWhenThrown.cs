using UnityEngine;

/// <summary>
/// Sits beside VaseContain. Breaking removes the vase and leaves the pickup that VaseContain chose.
/// </summary>
public class BreakWhenThrown : MonoBehaviour
{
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
