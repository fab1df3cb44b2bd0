/*
 * Drives one enemy robot, either an Attacker that chases and repositions through a NavMeshAgent or
 * a stationary Defender that turns and shoots. Awake finds the target and player, and Start delays
 * InitializationEnemy by two seconds. FixedUpdate then runs EnemyBehavior's state machine
 * (Initial, CHASE, ATTACK, ChangePosition, IDLE) or defenderBehavior. Firing goes through the
 * weapon controller: aim the upper body, raycast for line of sight, fire in bursts timed by
 * Current_AttackTime against Next_AttackTime. Each burst is followed by a cooldown that an Invoke
 * of DefenderWaitForAttack ends. SetNewPosition and RandomWanderTarget pick a reposition point,
 * sharing their result through wanderRange, changePos and states.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Enemy_AIController : MonoBehaviour
{
    /// <summary>
    /// When true, FixedUpdate lets the enemy shoot while moving; CanEnemyFire clears it.
    /// </summary>
    [HideInInspector]
    public bool PlayerAttacking;
    public float AttackingDistance;
    private int state;
    private bool grounded;
    private Animator animator;
    public Transform Top;
    public Transform Pelvis;
    public Transform target;
    /// <summary>
    /// Seconds of firing accumulated in the current burst. Firing continues while it is below
    /// Next_AttackTime, and DefenderWaitForAttack resets it to 0.
    /// </summary>
    public float Current_AttackTime;
    public Transform TopBodyOrientation;
    private Vector3 changePos;
    private RaycastHit hit;
    public Transform FireTransform;
    /// <summary>
    /// Time spent in ATTACK with the sight line blocked by something other than the player. Once it
    /// passes NextSearch, the enemy repositions.
    /// </summary>
    private float currentSearch = 0f;
    /// <summary>
    /// True once the agent has been given a destination for the current route. Clearing it forces a
    /// fresh SetDestination on the next CHASE or ChangePosition step.
    /// </summary>
    private bool isOnRoute = false;
    private bool isFiring = false;
    private NavMeshHit navHit;
    Vector3 wanderTarget;
    private PlayerController ref_PlayerCharacter;
    public Enemy_WeaponController ref_WeaponController;
    public F3DFXController ref_F3DFXController;
    public ENEMY_STATE states;
    public Enemy_Type enemy_Type;
    public Image FillCirle;
    private bool InitializedEnemies;
    private bool Reload;
    private bool isDead;

    [HideInInspector]
    public bool RobotIsIdle = true;
    /// <summary>
    /// Length in seconds of a firing burst, and for attackers also the length of the cooldown that
    /// follows.
    /// </summary>
    public float Next_AttackTime = 3f;
    private float NextSearch = 3f;
    /// <summary>
    /// Overwritten by RandomWanderTarget with the current distance to the target. SetNewPosition
    /// then reads it to choose between chasing and idling.
    /// </summary>
    float wanderRange = 20f;


    public NavMeshAgent agent { get; private set; } 
    public float maxSpeed = 7.0f;
    void Awake()
    {
        animator = GetComponent<Animator>();
        
        agent = GetComponent<NavMeshAgent>();

        if (target == null)
        {
            // Falls back to the object tagged "target", and below to the scene's PlayerController.
            // FixedUpdate dereferences both without checks.
            target = GameObject.FindGameObjectWithTag("target").GetComponent<Transform>();
        }

        if (ref_PlayerCharacter== null)
        {
            ref_PlayerCharacter = FindObjectOfType<PlayerController>();
        }

    }

    void Start()
    {
        // FixedUpdate skips both state machines until this sets InitializedEnemies, so enemies
        // stay still for two seconds.
        Invoke("InitializationEnemy" , 2f);
    }

    void InitializationEnemy()
    {
        if (enemy_Type == Enemy_Type.Attacker)
        {
            states = ENEMY_STATE.Initial;

            if (enemy_Type == Enemy_Type.Attacker)
            {
                // Attackers get their first destination and one movement step here; EnemyBehavior
                // later moves them from Initial to CHASE.
                agent.SetDestination(target.position);
                CharacterMove(agent.desiredVelocity);
                states = ENEMY_STATE.Initial;

            }
        }
        else
        {
            defenderBehavior();
        }

        InitializedEnemies = true;
    }

    private void FixedUpdate()
    {
        // Runs every step while the player is dead, not just once. It does not return, but every
        // branch below also requires a living player.
        if (ref_PlayerCharacter.isDead)
        {
            PlayerDead();
        }

        if (InitializedEnemies)
        {
            if (enemy_Type == Enemy_Type.Attacker)
            {
                if (!isDead)
                {
                    if (!ref_PlayerCharacter.isDead)
                    {
                        EnemyBehavior();
                        if (ref_PlayerCharacter.playerMoved)
                        {
                            // Clearing isOnRoute makes the next CHASE step call SetDestination
                            // with the target's new position. The flag is reset here so it
                            // triggers a single replan.
                            isOnRoute = false;
                            ref_PlayerCharacter.playerMoved = false;
                        }
                    }
                }
            }
            else if (enemy_Type == Enemy_Type.Defender)
            {
                if (!isDead)
                {
                    if (!ref_PlayerCharacter.isDead)
                    {
                        defenderBehavior();
                    }
                }
            }
            
        }

        // Firing on the move is skipped in ATTACK, where CanEnemyFire already fires, and in
        // ChangePosition.
        if (PlayerAttacking && !ref_PlayerCharacter.isDead)
        {
            if (states != ENEMY_STATE.ATTACK)
                {
                    if (states != ENEMY_STATE.ChangePosition)
                    {
                        if (!isDead)
                        {
                            EnemyCanFireWhileRunning();
                        }
                    }
                }
        }
    }
    private void CharacterMove(Vector3 move)
    {
        // The agent's world-space desired velocity is turned into local space so that z is the
        // forward component. The body is translated only along its own forward axis; this method
        // never rotates it.
        move = transform.InverseTransformDirection(move);
        // turnAngle is the heading in radians; it only feeds the test below.
        float turnAngle = Mathf.Atan2(move.x, move.z);
        float forwardAmount = move.z;
        if (forwardAmount != 0f || turnAngle != 0)
        {
            animator.SetFloat("Vertical", forwardAmount);
            // Inside FixedUpdate, Time.deltaTime is the fixed step. A forward component of 1 with
            // maxSpeed 7 and a 0.02 s step moves the body 0.14 units.
            Vector3 velocity = new Vector3(0, 0, forwardAmount * maxSpeed * Time.deltaTime);
            transform.Translate(velocity);

        }
        else
        {
            // Vector3.zero gives Atan2(0,0) = 0 and z = 0, so the arrival calls in CHASE and
            // MoveToNewPosition land here.
            animator.SetFloat("Vertical", 0);
            animator.SetFloat("Horizontal", 0);
        }
    }
    void EnemyBehavior()
    {
        if (Reload)
        {
            if (!FillCirle.enabled)
            {
                FillCirle.enabled = true;
            }
            // Reload is set when a burst ends. The circle fills at 1/Next_AttackTime per second,
            // so with Next_AttackTime 3 it is full after about 3 s, matching the
            // DefenderWaitForAttack Invoke scheduled at that moment. The equality test works
            // because Image clamps fillAmount at 1.
            FillCirle.fillAmount = FillCirle.fillAmount + (1f / Next_AttackTime) * Time.deltaTime;
            if (FillCirle.fillAmount == 1)
            {
                Reload = false;
                FillCirle.enabled=false;
            }
        }

        if (states == ENEMY_STATE.Initial)
        {
            // Time.time counts from game start, and initialization already waited 2 s, so this
            // passes on the first check.
            if (Time.time > 1.5)
                states = ENEMY_STATE.CHASE;
        }
        else if (states == ENEMY_STATE.CHASE)
        {
            if (!isOnRoute)
            {
                // Issued once per route rather than every step; isOnRoute is cleared when the
                // player moves or a chase restarts.
                agent.SetDestination(target.position);
                isOnRoute = true;
            }
            // Keeps moving while at least AttackingDistance of path remains. Example: with
            // AttackingDistance 15, a remaining 16 keeps moving, while 14 halts the agent and
            // switches to ATTACK.
            if (agent.remainingDistance >= AttackingDistance)
            {
                CharacterMove(agent.desiredVelocity);
            }
            else if (agent.remainingDistance < AttackingDistance)
            {
                agent.Stop();
                CharacterMove(Vector3.zero);
                states = ENEMY_STATE.ATTACK;
            }
        }
        else if (states == ENEMY_STATE.IDLE)
        {
            // IDLE means no usable wander point was found close to the target. It retries
            // SetNewPosition every step until one of that method's branches leaves IDLE.
            ref_WeaponController.enemyFiring = false;
            ref_WeaponController.StopAllCoroutines();
            StopAllCoroutines();
            StartCoroutine(SetNewPosition());
        }
        else if (states == ENEMY_STATE.ATTACK)
        {
            if (!isDead)
            {
                CanEnemyFire(true);
            }
        }
        else if (states==ENEMY_STATE.ChangePosition)
        {
            MoveToNewPosition(changePos);
        }
    }
    void defenderBehavior()
    {
        // Defenders never move; they engage only while the target is within 80 units.
        if (Vector3.Distance(target.position, transform.position) < 80f)
        {
            if (!isDead)
            {
                DefenderAtack();
            }
        }
    }

    void DefenderWaitForAttack()
    { 
        // Invoked as the end of a cooldown by both defenders and attackers; resetting the counter
        // opens a new firing burst.
        Current_AttackTime = 0;
    }
    public void DefenderAtack()
    {
        // The Pivot flag is set false while aiming here and set true in SetNewPosition when
        // repositioning.
        TopBodyOrientation.GetComponent<Pivot>().isEnemy = false;
        

        Quaternion newRot = Quaternion.LookRotation(target.position - TopBodyOrientation.position);
        // Turns at most 5 degrees per call. Called every fixed step, that is 250 degrees per
        // second at a 0.02 s step.
        TopBodyOrientation.rotation = Quaternion.RotateTowards(TopBodyOrientation.rotation, newRot, 5f);

        Vector3 origin = ref_WeaponController.GetFirePosition().position;
        Vector3 direction = target.position - origin;

        // Shoots only with a clear sight line: the ray from the muzzle toward the target must
        // first hit a collider tagged "Player". Anything in between means no shot and no progress
        // on burst or cooldown.
        if (Physics.Raycast(origin, direction, out hit))
        {
            if (hit.collider.tag == "Player")
            {
                if (Next_AttackTime > Current_AttackTime)
                {
                    Current_AttackTime += Time.deltaTime;
                    FillCirle.enabled = false;
                    FillCirle.fillAmount = 0f;
                    // Fire is called on every step of the burst. For missiles each call starts its
                    // own delayed launch; other types also set enemyFiring so the weapon
                    // controller's Update keeps the effect running.
                    if (ref_WeaponController.FireType == F3DFXType.Missle)
                    {
                        ref_WeaponController.Fire();
                    }
                    else
                    {
                        ref_WeaponController.Fire();
                        ref_WeaponController.enemyFiring = true;
                    }
                }
                else
                {
                    // Cooldown: the circle fills at a fixed 1/3 per second, matching the 3 s
                    // Invoke below. The IsInvoking check stops repeated steps from stacking
                    // resets.
                    FillCirle.enabled = true;
                    FillCirle.fillAmount = FillCirle.fillAmount + (1f / 3f) * Time.deltaTime;
                    if (!IsInvoking("DefenderWaitForAttack")) Invoke("DefenderWaitForAttack", 3f);
                    ref_WeaponController.enemyFiring = false;
                    ref_WeaponController.StopAllCoroutines();
                }
            }
        }
    }
    
    bool RandomWanderTarget(Vector3 center, float range, out Vector3 result)
    {
        // The search radius is the current distance to the target, not the passed range, and it
        // stays in wanderRange for SetNewPosition to read.
        wanderRange = Vector3.Distance(target.position , transform.position);
        Vector3 randomPoint = center + UnityEngine.Random.insideUnitSphere * wanderRange;
        // SamplePosition snaps the random point to the nearest NavMesh position within the same
        // radius; if none exists, the result falls back to center.
        if (NavMesh.SamplePosition(randomPoint , out navHit, wanderRange, NavMesh.AllAreas))
        {
            result = navHit.position;
            // Rejects everything when the enemy is 40 or more units away, and rejects any point
            // within 10 units of the target. Example: at distance 25, a point 8 from the target is
            // rejected and one 15 away is accepted.
            if (wanderRange >= 40 || Vector3.Distance(result, target.position) < 10)
            {
                return false;
            }
            else
            {
                return true;
            }
            
        }
        else
        {
            result = center;
            return false;
        }
       
    }

    void MoveToNewPosition(Vector3 newPosition)
    {
        // SetNewPosition has already sent the agent here; SetDestination is repeated only when
        // isOnRoute is false.
        if (!isOnRoute)
        {
            agent.SetDestination(newPosition);
            isOnRoute = true;
        }
        // Arrival means the path left is within stoppingDistance. The enemy then halts and returns
        // to ATTACK at the new spot, with isOnRoute still true.
        if(agent.remainingDistance > agent.stoppingDistance)
        {
            agent.Resume();
            CharacterMove(agent.desiredVelocity);
        }
        else
        {
            agent.Stop();
            CharacterMove(Vector3.zero);
            states = ENEMY_STATE.ATTACK;
        }


    }

    /// <summary>
    /// Picks where to go after a burst or a blocked sight line. A valid wander point starts
    /// ChangePosition. Otherwise a distance of 35 or more, as left in wanderRange, resumes the
    /// chase, and anything closer drops to IDLE. Example: at 37 units with no valid point the enemy
    /// chases; at 20 it idles and retries next step.
    /// </summary>
    IEnumerator SetNewPosition()
    { 
        if (RandomWanderTarget(transform.position, wanderRange, out wanderTarget))
        {
            agent.SetDestination(wanderTarget);
            changePos = wanderTarget;
            TopBodyOrientation.GetComponent<Pivot>().isEnemy = true;
            states = ENEMY_STATE.ChangePosition;
        }
        else if (wanderRange >= 35)
        {
            ref_WeaponController.enemyFiring = false;
            ref_WeaponController.StopAllCoroutines();
            StopAllCoroutines();
            agent.Resume();
            states = ENEMY_STATE.CHASE;
            isOnRoute = false;
        }
        else
        {
            ref_WeaponController.enemyFiring = false;
            ref_WeaponController.StopAllCoroutines();
            StopAllCoroutines();
            states = ENEMY_STATE.IDLE;
        }

         // Every decision above happens before this first yield, so the caller sees the new state
         // immediately.
         yield return new WaitForSeconds(1.0f);
    }

   public void Dead()
    {
        isDead = true;
        // Stopping the weapon controller's coroutines also cancels missile launches still waiting
        // out their delay. Defenders skip agent.Stop, and the GameController singleton is told of
        // the death.
        ref_WeaponController.enemyFiring = false;
        StopAllCoroutines();
        ref_WeaponController.StopAllCoroutines();
        animator.SetFloat("Vertical", 0);
        animator.SetFloat("Horizontal", 0);
        animator.SetBool("Dead", true);

        if (enemy_Type != Enemy_Type.Defender)
        {
            agent.Stop();
        }

        Singleton<GameController>.Instance.ref_InGameController.EnemyDie();
    }

    public void PlayerDead()
    {
        // Repeated every fixed step while the player is dead. It halts animation, firing and the
        // agent but leaves states unchanged.
        animator.SetFloat("Vertical", 0);
        animator.SetFloat("Horizontal", 0);
        ref_WeaponController.enemyFiring = false;
        StopAllCoroutines();
        ref_WeaponController.StopAllCoroutines();
        agent.Stop();
    }

    /// <summary>
    /// Same aim, sight-line check and burst timing as CanEnemyFire, used while moving. When a burst
    /// ends it sets Reload so EnemyBehavior shows the refill circle, but it does not reposition.
    /// </summary>
    void EnemyCanFireWhileRunning()
    {
        TopBodyOrientation.GetComponent<Pivot>().isEnemy = false;
        Quaternion newRot = Quaternion.LookRotation(target.position - TopBodyOrientation.position);
        TopBodyOrientation.rotation = Quaternion.RotateTowards(TopBodyOrientation.rotation, newRot, 5f);

        Vector3 origin = ref_WeaponController.GetFirePosition().position;
        Vector3 direction = target.position - origin;

        if (Physics.Raycast(origin, direction, out hit))
        {
            if (hit.collider.tag == "Player")
            {
                if (Current_AttackTime < Next_AttackTime)
                {
                    Current_AttackTime += Time.deltaTime;
                    FillCirle.enabled = false;
                    FillCirle.fillAmount = 0f;
                    if (ref_WeaponController.FireType == F3DFXType.Missle)
                    {
                        ref_WeaponController.Fire();
                    }
                    else
                    {
                        ref_WeaponController.Fire();
                        ref_WeaponController.enemyFiring = true;
                    }
                }
                else
                {
                    ref_WeaponController.enemyFiring = false;
                    if (!IsInvoking("DefenderWaitForAttack")) Invoke("DefenderWaitForAttack", Next_AttackTime);
                    Reload = true;
                    ref_WeaponController.StopAllCoroutines();
                }
            }
        }
    }

    /// <summary>
    /// The attacker's ATTACK step: clears PlayerAttacking, aims, and fires bursts while the player
    /// is in sight. A finished burst starts the cooldown and immediately picks a new position. A
    /// sight line blocked for more than NextSearch seconds also triggers repositioning. A ray that
    /// hits nothing changes nothing.
    /// </summary>
    void CanEnemyFire(bool fireStatus)
    {
        TopBodyOrientation.GetComponent<Pivot>().isEnemy = false;
        PlayerAttacking = false;
        Quaternion newRot = Quaternion.LookRotation(target.position - TopBodyOrientation.position);
        TopBodyOrientation.rotation = Quaternion.RotateTowards(TopBodyOrientation.rotation, newRot, 5f);

        Vector3 origin = ref_WeaponController.GetFirePosition().position;
        Vector3 direction = target.position - origin;

        if (Physics.Raycast(origin, direction, out hit))
        {
            if (hit.collider.tag == "Player")
            {

                if (Current_AttackTime < Next_AttackTime)
                {
                    Current_AttackTime += Time.deltaTime;
                    FillCirle.enabled = false;
                    FillCirle.fillAmount = 0f;
                    if (ref_WeaponController.FireType == F3DFXType.Missle)
                    {
                        Debug.Log("missile fire");
                        ref_WeaponController.Fire();
                    }
                    else
                    {
                        ref_WeaponController.Fire();
                        ref_WeaponController.enemyFiring = true;
                    }
                }
                else
                {
                    ref_WeaponController.enemyFiring = false;
                    if (!IsInvoking("DefenderWaitForAttack")) Invoke("DefenderWaitForAttack", Next_AttackTime);
                    Reload = true;
                    ref_WeaponController.StopAllCoroutines();
                    StopAllCoroutines();
                    StartCoroutine(SetNewPosition());
                }
            }
            else
            {
                // Example: with NextSearch 3 and a 0.02 s step, about 150 blocked steps trigger a
                // move. The counter resets only when it triggers, not when sight returns.
                currentSearch += Time.deltaTime;
                if (currentSearch > NextSearch)
                { currentSearch = 0f;
                    ref_WeaponController.enemyFiring = false;
                    ref_WeaponController.StopAllCoroutines();
                    StopAllCoroutines();
                    StartCoroutine(SetNewPosition());
                }
            }
        }
    }
}
