using UnityEngine;

public class WeakspotEye : MonoBehaviour
{
  public Animator animator;
  // Start is called before the first frame update
  void Start()
  {
    animator = GetComponentInParent<Animator>();
  }

  void OnTriggerEnter(Collider other)
  {
    // Only a seed component on the collider itself counts, not one on a child object.
    if (other.GetComponent<Slingshot_Seed>())
    {
      animator.SetBool("isStunned", true);
    }
  }
  void Update()
  {

  }
}
