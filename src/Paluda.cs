/*
 * An enemy that cycles between moving along a point path, spinning while firing spiral projectile
 * volleys, and dashing through attack points, with each stage's finish handler choosing the next
 * state. From Provoke it goes to Move, or straight to BeforeAttack when Damaged. Move then leads
 * to BeforeAttack2, Attack2 repeated attack2FireCount times, AfterAttack2 and BeforeAttack. The
 * Attack dash loops until Update reaches an indexed point and enters AfterAttack, which returns to
 * BeforeAttack2. InitAttack derives the movement and projectile speeds from the damage state and
 * configures spiralProjectiles. Update moves the object each frame during Move and Attack and
 * drops pooled trail particles during the dash.
 */
using UnityEngine;

public class Paluda : EnemyObject
{

    // Reference
    public Transform attackPositionTransform;
    public ObjectPool objectPool;
    public SpiralProjectiles spiralProjectiles;
    public PointMove pointAttackMove;
    public PointMove pointMove;
    /// <summary>
    /// Its name is the pool key passed to objectPool.GetObjectForType when Update spawns a trail
    /// particle during the dash.
    /// </summary>
    public GameObject trailPritlcleObject;

    public AudioClip beforeAttack2Clip;
    public AudioClip[] moveHitClips;
    public AudioClip[] rotateClips;
    public AudioClip rotateStartClip;
    public AudioClip recoverClip;
    public AudioClip unfoldClip;

    // Value
    public float fireProjectilesInterval = 0.1f;
    public float projectileSpeed = 3;
    public float projectileRotationSpeed = 720;
    public float damagedProjectileSpeedRate = 1.2f;
    public float projectileAngleSpeed = 19;
    /// <summary>
    /// Number of Attack2 rounds per spiral phase. With 5, OnFinishBeforeAttack2 enters Attack2 once
    /// and OnFinishAttack2 re-enters it four more times.
    /// </summary>
    public int attack2FireCount = 5;
    public float attackMoveSpeed = 5;
    public float damagedSpeedRate = 1.5f;
    public float damagedAttackMoveSpeedRate = 1.5f;
    /// <summary>
    /// Seconds of dash movement between trail particles.
    /// </summary>
    public float trailParticleIntervalTime = 2;
    public int projectileDirectionCount = 2;
    /// <summary>
    /// Used whenever the damage state is anything other than Normal.
    /// </summary>
    public int projectileDirectionCount_Damaged = 3;

    // Variable
    int m_AttackFireCount = 0;
    /// <summary>
    /// Dash speed, derived in InitAttack from attackMoveSpeed and the damage state.
    /// </summary>
    float m_AttackMoveSpeed;
    /// <summary>
    /// Dash time since the last trail particle.
    /// </summary>
    float m_MovingDuration;
    /// <summary>
    /// Passed as the start angle to spiralProjectiles.Init.
    /// </summary>
    float m_ProjectileStartAngle;

    protected override void Awake ()
    {
        base.Awake ();
    }

    // can be called from class manager
    public override void WakeUp ()
    {
        base.WakeUp();

        SetState(State.Provoke);
    }

    /// <summary>
    /// Only Attack, Idle and Move may switch to the hit state; Provoke, the spiral states and the
    /// wind-up states return false.
    /// </summary>
    protected override bool CanChangeHitState() {
        if(m_State == State.Attack || m_State == State.Idle || m_State == State.Move) {
            return true;
        }

        return false;
    }

    protected override void StartDie ()
    {
        base.StartDie ();

        // Stops the spiral so no new projectiles appear while dying.
        spiralProjectiles.StopFire();

        StartCoroutine(ChangeToSolid());
    }

    protected override void StartBeforeAttack ()
    {
        base.StartBeforeAttack ();
        
        SoundManager.Instance.PlayEffect(unfoldClip);
    }

    // Override
    public override void Init ()
    {
        base.Init ();

        m_ItemDropHeight = 0.8f;
        // moveposition setting

        InitAttack();

        pointAttackMove.Init(1, null);
        pointMove.Init(0, null);
        // Stops firing and clears existing projectiles, so a reinitialised enemy starts with none
        // on screen.
        spiralProjectiles.StopFire();
        spiralProjectiles.RemoveAllProjectile();

        CheckAndSetDamagedMode();
    }

    // Update
    protected override void Update ()
    {
        base.Update ();

        // Attack dash: the enemy moves toward the current pointAttackMove target and acts when it
        // arrives.
        if (m_State == State.Attack) {
            if (Utils.IsArrived (pointAttackMove.targetPos, transform.position)) {
                // A point with a non-negative attackPositionIndex ends the dash. Other points are
                // passed through with a camera shake and a random hit clip.
                if(pointAttackMove.attackPositionIndex >= 0) {
                    SetState(State.AfterAttack);
                }
                else {
                    SceneSingleton<CameraManager>.Instance.Shake(0.3f);
                    // Picks a clip index by scaling Random.value by the array length.
                    SoundManager.Instance.PlayEffect(moveHitClips[(int)(Random.value * moveHitClips.Length)]);
                }
                pointAttackMove.GoNextTargetPos();
                // The timer is set to the full interval, so the next moving frame pushes it over
                // the limit and spawns a trail particle at once.
                m_MovingDuration = trailParticleIntervalTime;
            }
            else {
                transform.position = Vector3.MoveTowards(transform.position, pointAttackMove.targetPos, m_AttackMoveSpeed * Time.deltaTime);	
					
                m_MovingDuration += Time.deltaTime;
                if(m_MovingDuration > trailParticleIntervalTime) {
                    m_MovingDuration = 0;
                    GameObject trailParticleObject = objectPool.GetObjectForType(trailPritlcleObject.name);
                    trailParticleObject.transform.position = gameObject.transform.position;
                    trailParticleObject.transform.LookAt(-pointAttackMove.targetPos, Vector3.back);
                }
            }
        } else if (m_State == State.Move) {
            // Reaching the pointMove target hands off to OnFinishMove, which starts the spiral
            // wind-up.
            if (Utils.IsArrived(pointMove.targetPos, transform.position)) {
                OnFinishMove();
            } else {
                transform.position = Vector3.MoveTowards(transform.position, pointMove.targetPos, m_Speed*Time.deltaTime);
            }
        }
    }

    protected override void StartAttack2 ()
    {
        base.StartAttack2 ();
        
        SoundManager.Instance.PlayEffect(attack2Clip);
        
        spiralProjectiles.StartFire();
        SoundManager.Instance.PlayEffect(rotateClips[(int)(Random.value * rotateClips.Length)]);
    }

    /// <summary>
    /// Lifts the invincibility set in StartProvoke. A Damaged enemy skips Move and goes straight
    /// into the dash wind-up.
    /// </summary>
    public override void OnFinishProvoke ()
    {
        base.OnFinishProvoke ();

        invincible = false;

        if (m_DamageState == DamageState.Damaged)
            SetState (State.BeforeAttack);
        else
            SetState (State.Move);
    }

    public override void OnFinishIdle ()
    {
        base.OnFinishIdle ();

        // If the stage is not playing or the player is dead, no new state is set here.
        if (SceneSingleton<StageManager>.Instance.isPlaying == true && EnemyObject.m_Player.IsDead() == false) {
            SetState (State.BeforeAttack2, true);
        }
    }

    protected override void StartMove ()
    {
        base.StartMove ();

        // Advances the path so Update has a fresh target for this Move.
        pointMove.GoNextTargetPos();
    }

    public override void OnFinishMove ()
    {
        // Once dead, these finish handlers return before the base call, so a finishing stage
        // cannot push a dead enemy into a new state.
        if (IsDead()) {
            return;
        }

        base.OnFinishMove ();

        SetState(State.BeforeAttack2);
    }

    protected override void StartBeforeAttack2 ()
    {
        base.StartBeforeAttack2 ();
        
        SoundManager.Instance.PlayEffect(beforeAttack2Clip);
    }

    public override void OnFinishBeforeAttack2 ()
    {
        if (IsDead()) {
            return;
        }

        base.OnFinishBeforeAttack2 ();
        
        // Refills the round counter before the first Attack2 of this phase.
        m_AttackFireCount = attack2FireCount;
        SetState (State.Attack2);

        SoundManager.Instance.PlayEffect(rotateStartClip);
    }

    protected override void StartAfterAttack ()
    {
        base.StartAfterAttack ();

        SoundManager.Instance.PlayEffect(afterAttackClip);
    }

    /// <summary>
    /// Plays a random rotate clip and the rotate start clip together.
    /// </summary>
    public void OnPlayRotateSound() {
        SoundManager.Instance.PlayEffect(rotateClips[(int)(Random.value * rotateClips.Length)]);
        SoundManager.Instance.PlayEffect(rotateStartClip);
    }

    public override void OnFinishAttack2 ()
    {
        if (IsDead()) {
            return;
        }

        base.OnFinishAttack2 ();

        // Counts this round. While rounds remain, Attack2 restarts; on the last round the spiral
        // stops and AfterAttack2 follows.
        --m_AttackFireCount;
        if (m_AttackFireCount > 0) {
            SetState(State.Attack2, true);
        } else {
            spiralProjectiles.StopFire();

            SetState(State.AfterAttack2);
        }
    }

    protected override void StartAfterAttack2 ()
    {
        base.StartAfterAttack2 ();

        SoundManager.Instance.PlayEffect(afterAttack2Clip);
    }

    public override void OnFinishAfterAttack2 ()
    {
        if (IsDead()) {
            return;
        }

        base.OnFinishAfterAttack2 ();

        // After the spiral, a dead player leaves the enemy in Idle; otherwise the dash wind-up
        // begins.
        if (EnemyObject.m_Player.IsDead()) {
            SetState(State.Idle);
        } else {
            SetState(State.BeforeAttack);
        }
    }

    public override void OnFinishBeforeAttack ()
    {
        if (IsDead()) {
            return;
        }

        base.OnFinishBeforeAttack ();

        SetState (State.Attack);
    }

    public void OnPlayRecoverSound() {
        SoundManager.Instance.PlayEffect(recoverClip);
    }

    protected override void StartAttack ()
    {
        base.StartAttack ();

        // The integer Random.Range excludes the upper bound, so the index stays within
        // rotateClips.
        SoundManager.Instance.PlayEffect(rotateClips[Random.Range(0, rotateClips.Length)]);
    }

    /// <summary>
    /// Speeds are scaled only in the Damaged state. For example, with speed 2 and damagedSpeedRate
    /// 1.5, m_Speed becomes 3; attackMoveSpeed 5 becomes 7.5; projectileSpeed 3 becomes 3.6.
    /// </summary>
    protected override void InitAttack() {
        base.InitAttack();

        m_Speed = speed * ((m_DamageState != DamageState.Damaged) ? 1 : damagedSpeedRate);

        m_AttackMoveSpeed = attackMoveSpeed * ((m_DamageState != DamageState.Damaged) ? 1 : damagedAttackMoveSpeedRate);

        float speedRate = (m_DamageState != DamageState.Damaged) ? 1 : damagedProjectileSpeedRate;
        // Keeps the fire interval above zero even if it is configured as 0 or negative.
        float interval = Mathf.Max(0.002f, fireProjectilesInterval);

        spiralProjectiles.directionCount = (m_DamageState != DamageState.Normal) ? projectileDirectionCount_Damaged : projectileDirectionCount;
        spiralProjectiles.Init(attackPositionTransform, speedRate * projectileSpeed, interval, m_ProjectileStartAngle, projectileAngleSpeed, projectileRotationSpeed);
    }

    public override void OnFinishAttack ()
    {
        if (IsDead()) {
            return;
        }

        base.OnFinishAttack ();

        // Attack restarts itself; the dash ends only when Update reaches an indexed point and sets
        // AfterAttack.
        SetState(State.Attack, true);
    }

    public override void OnFinishAfterAttack ()
    {
        if (IsDead()) {
            return;
        }

        base.OnFinishAfterAttack ();

        // After the dash, a dead player leaves the enemy in Idle; otherwise it returns to the
        // spiral wind-up.
        if (EnemyObject.m_Player.IsDead()) {
            SetState(State.Idle);
        } else {
            SetState(State.BeforeAttack2, true);
        }
    }

    /// <summary>
    /// Re-evaluates the damage mode, stops the spiral and makes the enemy invincible until
    /// OnFinishProvoke.
    /// </summary>
    public override void StartProvoke () {
        base.StartProvoke();

        CheckAndSetDamagedMode();

        spiralProjectiles.StopFire();

        invincible = true;
    }

    public void PlayRotateSounds() {
        SoundManager.Instance.PlayEffect(rotateClips[(int)(Random.value * rotateClips.Length)]);
        SoundManager.Instance.PlayEffect(rotateStartClip);
    }

    public void PlayRecoverSound() {
        SoundManager.Instance.PlayEffect(recoverClip);
    }
}
