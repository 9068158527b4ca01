/*
 * Animator state behaviour for the boss's idle state. On entry it caches the player, the Rigidbody
 * and the BossControllerToo from the animator's object. On each state update it turns the boss
 * toward the player and picks an attack trigger by distance. On exit both triggers are cleared, so
 * one set here cannot fire a later transition.
 */
using UnityEngine;

public class BossToo_Idle : StateMachineBehaviour
{
    public float attackRange = 43f;
    public float maxRange = 48f;
    private Transform player;

    private Rigidbody rb;

    private BossControllerToo boss;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
   {
        player = FindObjectOfType<Entity_Player>().transform;
        rb = animator.GetComponent<Rigidbody>();
        boss = animator.GetComponent<BossControllerToo>();
   }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss.LookAtPlayer();

        // At a distance of 43 or less, atk1 is set, e.g. 40 gives atk1 only.
        if (Vector3.Distance(player.position, rb.position) <= attackRange)
        {
            animator.SetTrigger("atk1");
        }
        // Distances strictly between 43 and 48 set atk2. Together with the next check, every
        // distance above 43 ends in atk2, e.g. 45 or 60.
        if (Vector3.Distance(player.position, rb.position) > attackRange)
        {
            if (Vector3.Distance(player.position, rb.position) < maxRange)
            {
                animator.SetTrigger("atk2");
            }
        }
        if (Vector3.Distance(player.position, rb.position) >= maxRange)
        {
            animator.SetTrigger("atk2");
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Triggers stay set until consumed or reset, so both are cleared on leaving the state.
        animator.ResetTrigger("atk1");
        animator.ResetTrigger("atk2");
    }
}
