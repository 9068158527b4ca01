using UnityEngine;

public class WeakSpot : MonoBehaviour {
  public Animator animator;
  // Start is called before the first frame update
  void Start() {
    animator = GetComponentInParent<Animator>();
  }

  void OnTriggerEnter(Collider other) {
    // Any collider with a Bomb_Explosion on itself or a child counts, so a blast trigger stuns
    // whichever Animator sits above this spot.
    if (other.GetComponentInChildren<Bomb_Explosion>()) {
      animator.SetBool("isStunned", true);
    }
  }
  void Update() {

  }
}
