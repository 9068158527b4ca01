using UnityEngine;

/// <summary>
/// The HUD arrow that points at the next objective.
/// </summary>
public class ArrowRotate : MonoBehaviour
{
    private Transform target;

    public void SetTarget(Transform t)
    {
        target = t;
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(target);
    }
}
