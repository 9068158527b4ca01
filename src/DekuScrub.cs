/*
 * An enemy that walks between patrol points, shoots at the player when in range and in sight, then
 * runs a short random distance and hides when the player gets close. Each frame, Update measures
 * the distance to the player and runs the patrol and attack logic unless the enemy is hiding or
 * fleeing. It then updates the hiding state and which weapons can hurt it, and holds it still
 * during animator states tagged "1". The flags hasAttacked, waitingCD, RunAway and waiting tie the
 * coroutines together: an attack or the end of a flinch sets off an escape, and only
 * AttackCooldown clears RunAway and sends the agent back to its patrol.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class DekuScrub : Entity_Enemy {
  /// <summary>
  /// The radii nest: within 5 it hides, within 11 with line of sight it attacks, and within 16 it
  /// chases or turns to face the player.
  /// </summary>
  private float lookRadius = 16f;
  private float attackRadius = 11f;
  private RaycastHit hit;
  public GameObject projectile;
  public bool hasAttacked = false;
  public bool RunAway = false;
  private bool waitingCD = false;
  /// <summary>
  /// Realtime waits ignore Time.timeScale; each one is built once in Start and reused.
  /// </summary>
  WaitForSecondsRealtime attackCD;
  Transform chaseTarget;
  NavMeshAgent agent;

  IEnumerator coroutine;

  public Transform[] points;
  private int destPoint = 0;
  public bool dying = false;
  /// <summary>
  /// True while GotoNextPoint is pausing, so that Update does not stack more patrol coroutines.
  /// </summary>
  private bool waiting = false;
  private WaitForSecondsRealtime wait;
  private bool isflinching = false;

  public AudioSource dekuAudio;
  public AudioClip dekuDeadAudio;
  public AudioClip dekuHitSound;
  public AudioClip dekuHurt;

  public bool dekuIsHiding = false;
  private float hideRadius = 5f;
  private float TargetDistance = 0f;

  public AudioClip dekuHidingAudio;
  public AudioClip dekuNotHidingAudio;
  private WaitForSecondsRealtime hidingCD;
  private WaitForSecondsRealtime notHidingCD;

  public SpawnOnDead spawn;

  public Transform shootPosition;

  public override void Start() {
    myStats = new Entity.stats(5, 1, 2, true);
    coroutine = WaitForDead(1.55f);

    chaseTarget = FindObjectOfType<Control_Player>().transform;
    agent = GetComponent<NavMeshAgent>();
    // Without braking the agent keeps its speed near each point; arrival is caught by the
    // remainingDistance < 1 check.
    agent.autoBraking = false;
    wait = new WaitForSecondsRealtime(4.0f);
    StartCoroutine(GotoNextPoint());
    attackCD = new WaitForSecondsRealtime(3.0f);
    hidingCD = new WaitForSecondsRealtime(2.0f);
    notHidingCD = new WaitForSecondsRealtime(3.0f);
    dekuIsHiding = false;
    dekuAudio = GetComponent<AudioSource>();
    base.Start();
    GotoNextPoint();
  }

  // Update is called once per frame
  public override void Update() {
    TargetDistance = Vector3.Distance(chaseTarget.position, transform.position);

    // While hiding or fleeing, the enemy neither patrols nor attacks, but still turns toward a
    // player within lookRadius.
    if (!anim.GetBool("isHiding") && !RunAway) {
      DekuPatrolAtk();
    } else {
      if (TargetDistance <= lookRadius) {
        FaceTarget();
      }
    }

    if (agent.velocity.magnitude > 0f) {
      anim.SetBool("isMoving", true);
    } else {
      anim.SetBool("isMoving", false);
    }

    DekuHideCntl();
    UpdateDamageImmunity();

    if (anim.GetCurrentAnimatorStateInfo(0).IsTag("1")) {
      agent.velocity = Vector3.zero;
    }
    base.Update();
  }

  void DekuPatrolAtk() {
    // hasAttacked was set on an earlier frame in attack range, so one cooldown starts here and
    // waitingCD blocks others for three seconds.
    if (hasAttacked && !waitingCD) {
      hasAttacked = false;

      StartCoroutine(AttackCooldown());
    }

    if (TargetDistance <= attackRadius && !dying && CheckLOS(chaseTarget.gameObject)) {
      FaceTarget();
      agent.velocity = Vector3.zero;
      anim.SetBool("isAttacking", true);
      hasAttacked = true;

    } else {
      anim.SetBool("isAttacking", false);
      if (!dying) {
        float dist = Vector3.Distance(chaseTarget.position, transform.position);
        if (dist <= lookRadius) {
          Vector3 direction = (chaseTarget.position
                                - transform.position).normalized;
          Ray ray = new Ray(transform.position, direction);

          Debug.DrawRay(gameObject.transform.position, direction, Color.red);
          // With no layer mask the ray stops at the first collider. A Player hit means chase, an
          // Obstacle hit means stop and resume patrol, and any other layer is ignored.
          if (Physics.Raycast(ray, out hit)) {
            if (hit.transform.gameObject.layer ==
            LayerMask.NameToLayer("Player")) {
              agent.SetDestination(chaseTarget.position);
              anim.SetBool("isMoving", true);
              if (dist <= agent.stoppingDistance) {
                FaceTarget();
              }
            } else if (hit.transform.gameObject.layer ==
            LayerMask.NameToLayer("Obstacle")) {
              agent.velocity = Vector3.zero;
              if (!agent.pathPending && !waiting && !anim.GetCurrentAnimatorStateInfo(0)
                                         .IsTag("1")) {
                StartCoroutine(GotoNextPoint());
              }
            }
          }
        }
        // Walk routing
        if (!agent.pathPending && agent.remainingDistance < 1f && !waiting) {
          if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("1")) {
            StartCoroutine(GotoNextPoint());
          }
        }
      }
    }
  }

  void DekuHideCntl() {
    // A new StartHiding or EndHiding coroutine starts every frame; each loops while its flag
    // holds, setting isHiding again every 2 or 3 seconds.
    if (TargetDistance <= hideRadius) {
      dekuIsHiding = true;
      StartCoroutine(StartHiding());
      if (dekuIsHiding == true) {
        agent.velocity = Vector3.zero;
      }
    } else {
      dekuIsHiding = false;
      StartCoroutine(EndHiding());
    }
  }

  /// <summary>
  /// Sword damage is always blocked, slingshot only while hiding, and bombs only during timed
  /// invincibility.
  /// </summary>
  void UpdateDamageImmunity() {
    if (myStats.timedInvincible) {
      noSworddmg = true;
      noSlingshotdmg = true;
      noBombdmg = true;

    } else {
      noSworddmg = true;
      noSlingshotdmg = anim.GetBool("isHiding");
      noBombdmg = false;
    }
  }

  /// <summary>
  /// With 3 points and destPoint 2, the agent heads to points[2] and destPoint wraps to (2+1)%3 =
  /// 0. In a state tagged "1" the destination is skipped, but the index still moves on.
  /// </summary>
  IEnumerator GotoNextPoint() {
    // Returns if no points have been set up
    if (points.Length == 0)
      yield break;

    waiting = true;
    anim.SetBool("isMoving", false);
    yield return wait;
    waiting = false;
    if (!anim.GetCurrentAnimatorStateInfo(0)
        .IsTag("1")) {
      anim.SetBool("isMoving", true);
      agent.destination = points[destPoint].position;
    }

    destPoint = (destPoint + 1) % points.Length;
  }
  /// <summary>
  /// Runs once per attack or flinch. After three seconds it ends the escape and returns the agent
  /// to the current patrol point.
  /// </summary>
  IEnumerator AttackCooldown() {
    anim.SetBool("isAttacking", false);
    FaceTarget();
    waitingCD = true;
    yield return attackCD;
    RunAway = false;
    agent.SetDestination(points[destPoint].position);
    waitingCD = false;
    // Cleared, so only the next attack starts another cooldown.
    hasAttacked = false;
  }

  void FaceTarget() {
    if (!isflinching && !dying) {
      Vector3 direction = (chaseTarget.position - transform.position).normalized;
      Quaternion lookRotation = Quaternion.LookRotation(new Vector3(direction.x,
                                                                     0, direction.z));
      // The Slerp factor is Time.deltaTime * 150; at 60 fps that is 2.5, which Slerp clamps to 1,
      // so the turn is effectively instant.
      transform.rotation = Quaternion.Slerp(transform.rotation,
       lookRotation, Time.deltaTime * 150f);
    }
  }
  public void Attack() {
    dekuAudio.Play();
    GameObject shot =
     Instantiate(projectile, shootPosition.position,
        gameObject.transform.rotation);
    shot.GetComponent<ProjectileMovement>().SetTrajectory(chaseTarget);
    PlotEscape();
    Destroy(shot, 3);
  }

  void PlotEscape() {
    if (!isflinching) {
      RunAway = true;
      // Random.Range with ints excludes the maximum, so each offset is a whole number from -3 to
      // 2.
      Vector3 destination =
       new Vector3(transform.position.x + Random.Range(-3, 3),
                                transform.position.y,
                                transform.position.z + Random.Range(-3, 3));
      agent.SetDestination(destination);
    }
  }

  /// <summary>
  /// Hits while hiding are ignored. Setting the destination to its own position stops the agent for
  /// the flinch.
  /// </summary>
  public override void Damaged(int i) {
    if (!anim.GetBool("isHiding")) {
      isflinching = true;
      dekuAudio.PlayOneShot(dekuHurt);
      anim.Play("Flinch 0");
      agent.SetDestination(transform.position);
      base.Damaged(i);
    }
  }

  public void EndFlinch() {
    isflinching = false;
    // During a flinch PlotEscape does nothing, so the escape is plotted here once the flinch ends.
    PlotEscape();
    // Only a cooldown ends an escape, so one starts here as after an attack.
    if (!waitingCD) StartCoroutine(AttackCooldown());
  }

  public void Bombed(int i) {
    anim.SetBool("isHiding", false);
  }

  public override void Die() {
    // Turning off the child mesh colliders stops further hits during the death animation.
    MeshCollider[] allChildren = GetComponentsInChildren<MeshCollider>();
    for (int c = 0;  c<  allChildren.Length;  c++) {
      allChildren[c].enabled = false;
    }
    anim.SetBool("isMoving", false);
    anim.SetBool("isDying", true);
    agent.velocity = Vector3.zero;
    dying = true;
    hasAttacked = false;
    base.Die();
  }

  public void HitSound() { dekuAudio.PlayOneShot(dekuHitSound); }

  public void Disappear() {
    dekuAudio.PlayOneShot(dekuDeadAudio);
    spawn.Spawn();
    Destroy(gameObject);
  }

  IEnumerator WaitForDead(float waitTime) {
    dekuAudio.PlayOneShot(dekuDeadAudio);
    yield return new WaitForSeconds(waitTime);
    spawn.Spawn();
    Destroy(gameObject);
  }

  IEnumerator StartHiding() {
    while (dekuIsHiding) {
      anim.SetBool("isHiding", true);

      yield return hidingCD;
    }
  }

  IEnumerator EndHiding() {
    while (!dekuIsHiding) {
      anim.SetBool("isHiding", false);

      yield return notHidingCD;
    }
  }

  public void HidingAudio() { dekuAudio.PlayOneShot(dekuHidingAudio); }

  public void NotHidingAudio() { dekuAudio.PlayOneShot(dekuNotHidingAudio); }

  public override void collisiondetected(Collider other) {
  }
  public override bool CheckLOS(GameObject other) {
    Vector3 directionToPlayer = other.transform.position - transform.position;
    float distanceToPlayer = Vector3.Distance(other.transform.position,
                                               transform.position);
    RaycastHit obstacleHit;
    // The ray starts at shootPosition, is cut off at the player's distance and is tested only
    // against the obstacles mask; no hit means the shot has a clear line.
    if (!Physics.Raycast(shootPosition.position, directionToPlayer, out obstacleHit,
                          distanceToPlayer, obstacles)) {
      return true;
    }
    return false;
  }
}
