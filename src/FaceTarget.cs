using UnityEngine;

/// <summary>
/// Turns this object toward the player around Y only, and stops while layer 0 of the parent
/// Animator is in "TurretDestroy".
/// </summary>
public class FaceTarget : MonoBehaviour
{
    public Transform playerAvatar;
    public Animator anim;

    //probably needed if we want AI to be able to actually face the player, LookAtPosition isn't rotating enough on the Y axis to move it, so this script adds rotation to said Y axis
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponentInParent<Animator>();
        playerAvatar = FindObjectOfType<Control_Player>().transform;
    }

    void Update()
    {
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("TurretDestroy"))
        {
            FaceTheTarget();
        }
    }

    public void FaceTheTarget()
    {
        //finds the vector pointing from our position to the target
        Vector3 direction = (playerAvatar.position - transform.position).normalized;

        //create the rotation we need to be in to look at the target
        Quaternion lookRotation = Quaternion.LookRotation(new Vector3(direction.x, 0f, direction.z));

        //rotate us over time according to speed until we are in the required rotation
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 150f);
    }
}
