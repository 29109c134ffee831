/*
 * Runs a boss that starts in a slow looped provoke pose and then, while idle, steps through an
 * attack pattern. Update counts idle time and, once it passes the idle duration, sets the state
 * for the next pattern entry. Each OnFinishAttack handler returns the boss to Idle. InitAttack
 * picks the normal or damaged pattern and loads matching speeds, intervals and angle speeds into
 * three spiral projectile emitters, which public On handlers start and stop. On death the emitters
 * stop, and a coroutine later makes the body solid, may start the clear dialogue and disables the
 * player obstacle.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
public class AlleyGator : EnemyObject
{
    public enum AttackPattern
    {
        Attack1,
        Attack2,
        Attack3,
        Idle
    }
    public AudioClip provokeEyeClip;
    public AudioClip provokeOutClip;
    public BaseDoorController elevatorController;
    public ObjectPoolController objectPool;
    public SpiralProjectiles attack1LeftProjectiles;
    public LoopSpiralProjectiles attack1RightProjectiles;
    public LoopSpiralProjectiles attack2Projectiles;
    public Transform attack1PositionLeft;
    public Transform attack1PositionRight;
    public Transform attack2Position;
    public GameObject playerObstacleInPlay;
    public AnimationLoopUtil animationLoop;
    /// <summary>
    /// Update walks this array in order while the boss is in normal damage state. An Idle entry
    /// changes no state, so it adds one more idle period: with a 4 s idle the sequence is Attack1,
    /// Attack2, then about 8 s of waiting, then Attack3.
    /// </summary>
    public AttackPattern[] attackPattern = new AttackPattern[]
    {
    AttackPattern.Attack1,
    AttackPattern.Attack2,
    AttackPattern.Idle,
    AttackPattern.Attack3
    };
    /// <summary>
    /// Used instead of attackPattern once damaged; it has no Idle entry, so each attack follows a
    /// single idle period of idleDurationTime_Damaged.
    /// </summary>
    public AttackPattern[] attackPattern_Damaged = new AttackPattern[]
    {
    AttackPattern.Attack1,
    AttackPattern.Attack2,
    AttackPattern.Attack3
    };
    /// <summary>
    /// Bounds of the random start angle picked each time the left Attack1 emitter starts firing;
    /// this replaces the 0 start angle given at Init.
    /// </summary>
    public float attack1LeftMinStartAngle = -60f;
    public float attack1LeftMaxStartAngle = -30f;
    public float attack1LeftProjectileSpeed = 3f;
    public float attack1LeftProjectileSpeed_Damaged = 3.5f;
    public float attack1LeftSpeedDecreaseRate = 0.25f;
    public int attack1LeftParallelCount = 3;
    public float attack1LeftFireInterval = 0.3f;
    public float attack1LeftFireInterval_Damaged = 0.25f;
    public float attack1LeftAngleSpeed = -20f;
    public float attack1LeftAngleSpeed_Damaged = -17f;
    /// <summary>
    /// Fixed start angle for the right Attack1 emitter, passed at Init in both damage states and
    /// never randomized.
    /// </summary>
    public float attack1RightStartAngle = -90f;
    public float attack1RightProjectileSpeed = 3.5f;
    public float attack1RightProjectileSpeed_Damaged = 4f;
    public float attack1RightSpeedDecreaseRate = 0.4f;
    public int attack1RightParallelCount = 2;
    public float attack1RightFireInterval = 0.05f;
    public float attack1RightFireInterval_Damaged = 0.04f;
    public float attack1RightAngleSpeed = 15f;
    public float attack1RightAngleSpeed_Damaged = 18f;
    /// <summary>
    /// Bounds of the random start angle picked each time the Attack2 emitter starts firing.
    /// </summary>
    public float attack2MinStartAngle = -105f;
    public float attack2MaxStartAngle = -75f;
    public float attack2ProjectileSpeed = 3.5f;
    public float attack2ProjectileSpeed_Damaged = 3.5f;
    public float attack2SpeedDecreaseRate = 0.12f;
    public int attack2ParallelCount = 4;
    public int attack2ParallelCount_Damaged = 4;
    public float attack2FireInterval = 0.07f;
    public float attack2FireInterval_Damaged = 0.06f;
    public float attack2AngleSpeed = 15f;
    public float attack2AngleSpeed_Damaged = 17f;
    /// <summary>
    /// Seconds of idle between pattern steps; InitAttack copies one of these two values into
    /// m_IdleDurationTime.
    /// </summary>
    public float idleDurationTime = 4f;
    public float idleDurationTime_Damaged = 2.5f;
    /// <summary>
    /// Points at attackPattern or attackPattern_Damaged, as chosen by InitAttack.
    /// </summary>
    private AttackPattern[] m_AttackPattern;
    /// <summary>
    /// Index of the next pattern entry; Update wraps it to 0 at the array length.
    /// </summary>
    private uint m_AttackIndex;
    /// <summary>
    /// Idle seconds accumulated toward the next step; it keeps the overshoot after each trigger.
    /// </summary>
    private float m_ElapsedIdleTime;
    private float m_IdleDurationTime;
    /// <summary>
    /// Warns in the editor when any Attack1 fire interval, normal or damaged, is below 0.033;
    /// Attack2 intervals are not checked here.
    /// </summary>
    protected override void OnValidate()
    {
        base.OnValidate();
        if (attack1LeftFireInterval < 0.033f || attack1LeftFireInterval_Damaged < 0.033f || attack1RightFireInterval < 0.033f || attack1RightFireInterval_Damaged < 0.033f)
        {
            Debug.LogWarning("Must Be FireInterval > 0.033f");
        }
    }
    /// <summary>
    /// Puts the boss in its pre-fight pose: it clears the pooled projectiles, loads the attack
    /// setup for the current damage state, enables the player obstacle and enters Provoke with the
    /// loop animation at half speed until WakeUp.
    /// </summary>
    public override void Init()
    {
        base.Init();
        m_ItemDropHeight = 2f;
        m_ItemDropMaxAngle = 290f;
        m_ItemDropMinAngle = 250f;
        m_ElapsedIdleTime = 0f;
        StopAllProjectiles(true);
        InitAttack();
        playerObstacleInPlay.SetActive(true);
        SetState(MovingObject.State.Provoke);
        animationLoop.enabled = true;
        m_Animator.speed = 0.5f;
    }
    /// <summary>
    /// Stops all three emitters. With removeToo it also resets the object pool; StartDie and
    /// StartProvoke pass false, so bullets already in flight are left in place.
    /// </summary>
    private void StopAllProjectiles(bool removeToo)
    {
        attack1LeftProjectiles.StopFire();
        attack1RightProjectiles.StopFire();
        attack2Projectiles.StopFire();
        if (removeToo)
        {
            objectPool.Reset();
        }
    }
    /// <summary>
    /// Resets the pattern index and loads either the normal or the damaged values into the emitters
    /// and the idle time. Both branches give the Attack1 emitters the same parallel count and
    /// speed-decrease rate; only Attack2 has its own damaged parallel count.
    /// </summary>
    protected override void InitAttack()
    {
        base.InitAttack();
        m_AttackIndex = 0u;
        if (m_DamageState == DamageState.Normal)
        {
            m_AttackPattern = attackPattern;
            attack1LeftProjectiles.Init(attack1PositionLeft, attack1LeftProjectileSpeed, attack1LeftFireInterval, 0f, attack1LeftAngleSpeed, 0f);
            attack1RightProjectiles.Init(attack1PositionRight, attack1RightProjectileSpeed, attack1RightFireInterval, attack1RightStartAngle, attack1RightAngleSpeed, 0f);
            attack1LeftProjectiles.SetParallelFireValue(attack1LeftParallelCount, attack1LeftSpeedDecreaseRate);
            attack1RightProjectiles.SetParallelFireValue(attack1RightParallelCount, attack1RightSpeedDecreaseRate);
            attack2Projectiles.Init(attack2Position, attack2ProjectileSpeed, attack2FireInterval, 0f, attack2AngleSpeed, 0f);
            attack2Projectiles.SetParallelFireValue(attack2ParallelCount, attack2SpeedDecreaseRate);
            m_IdleDurationTime = idleDurationTime;
        }
        else
        {
            m_AttackPattern = attackPattern_Damaged;
            attack1LeftProjectiles.Init(attack1PositionLeft, attack1LeftProjectileSpeed_Damaged, attack1LeftFireInterval_Damaged, 0f, attack1LeftAngleSpeed_Damaged, 0f);
            attack1RightProjectiles.Init(attack1PositionRight, attack1RightProjectileSpeed_Damaged, attack1RightFireInterval_Damaged, attack1RightStartAngle, attack1RightAngleSpeed_Damaged, 0f);
            attack1LeftProjectiles.SetParallelFireValue(attack1LeftParallelCount, attack1LeftSpeedDecreaseRate);
            attack1RightProjectiles.SetParallelFireValue(attack1RightParallelCount, attack1RightSpeedDecreaseRate);
            attack2Projectiles.Init(attack2Position, attack2ProjectileSpeed_Damaged, attack2FireInterval_Damaged, 0f, attack2AngleSpeed_Damaged, 0f);
            attack2Projectiles.SetParallelFireValue(attack2ParallelCount_Damaged, attack2SpeedDecreaseRate);
            m_IdleDurationTime = idleDurationTime_Damaged;
        }
    }
    /// <summary>
    /// Returns true only in Idle, so during attacks, provoke or death this override refuses a
    /// hit-state change.
    /// </summary>
    protected override bool CanChangeHitState()
    {
        if (m_State == State.Idle)
        {
            return true;
        }
        return false;
    }
    protected override void Update()
    {
        base.Update();
        // The idle timer only advances while idle, while the stage is playing and while the player
        // is alive, so in any other case the pattern holds its place.
        if (m_State == State.Idle && SceneSingleton<StageManager>.Instance.isPlaying && !EnemyObject.m_Player.IsDead())
        {
            m_ElapsedIdleTime += Time.deltaTime;
            if (m_ElapsedIdleTime > m_IdleDurationTime)
            {
                // Subtracting instead of zeroing keeps the overshoot: a total of 4.1 s against a 4
                // s duration leaves 0.1 s toward the next step.
                m_ElapsedIdleTime -= m_IdleDurationTime;
                // An Idle entry matches no case, so the state stays Idle and only the index moves
                // on.
                switch (m_AttackPattern[m_AttackIndex])
                {
                    case AttackPattern.Attack1:
                        SetState(State.Attack);
                        break;
                    case AttackPattern.Attack2:
                        SetState(State.Attack2);
                        break;
                    case AttackPattern.Attack3:
                        SetState(State.Attack3);
                        break;
                }
                m_AttackIndex++;
                if (m_AttackIndex >= m_AttackPattern.Length)
                {
                    m_AttackIndex = 0u;
                }
            }
        }
    }
    /// <summary>
    /// Stops firing without resetting the pool, then starts the timed change to the solid state.
    /// </summary>
    protected override void StartDie()
    {
        base.StartDie();
        StopAllProjectiles(false);
        StartCoroutine(ChangeToSolid());
    }
    public void OnPlayProvokeOutClip()
    {
        SoundManager.Instance.PlayEffect3(provokeOutClip);
    }
    public override void StartPlay()
    {
        base.StartPlay();
        // Entering play also starts the player's secondary weapon.
        EnemyObject.m_Player.StartSecondaryWeapon();
    }
    /// <summary>
    /// Stops only the Attack2 emitter; the two Attack1 emitters keep their current firing state.
    /// </summary>
    public void UnLockObstacle()
    {
        attack2Projectiles.StopFire();
    }
    /// <summary>
    /// Waits 8 s before switching to Solid, then 4 s more. Only a Main-type enemy starts the clear
    /// dialogue, but the player obstacle is disabled either way.
    /// </summary>
    protected override System.Collections.IEnumerator ChangeToSolid()
    {
        yield return new WaitForSeconds(8f);
        SetState(State.Solid);
        yield return new WaitForSeconds(4f);
        if (m_EnemyType == EnemyObject.EnemyType.Main)
        {
            StartStageClearDialogue();
        }
        playerObstacleInPlay.SetActive(false);
    }
    /// <summary>
    /// Shows the body and sets invincibility, which OnFinishProvoke clears. In normal state the
    /// base provoke runs; once damaged it instead fires the Provoke animator trigger, plays
    /// damagedClip and calls ChangeDamagedImage(false).
    /// </summary>
    public override void StartProvoke()
    {
        bodyTransform.gameObject.SetActive(true);
        invincible = true;
        StopAllProjectiles(false);
        if (m_DamageState == DamageState.Normal)
        {
            base.StartProvoke();
            return;
        }
        m_Animator.SetTrigger(MetaData.Provoke);
        SoundManager.Instance.PlayEffect(damagedClip);
        ChangeDamagedImage(false);
    }
    public void OnStopAttack2Projectile()
    {
        attack2Projectiles.StopFire();
    }
    /// <summary>
    /// Each of these clip handlers plays its one clip through PlayEffect3 and does nothing else.
    /// </summary>
    public void OnStartAttackClip()
    {
        SoundManager.Instance.PlayEffect3(attackClip);
    }
    public void OnStartAfterAttackClip()
    {
        SoundManager.Instance.PlayEffect3(afterAttackClip);
    }
    public void OnStartAttack2Clip()
    {
        SoundManager.Instance.PlayEffect3(attack2Clip);
    }
    public void OnStartAfterAttack2Clip()
    {
        SoundManager.Instance.PlayEffect3(afterAttack2Clip);
    }
    public void OnStartAttack3Clip()
    {
        SoundManager.Instance.PlayEffect3(attack3Clip);
    }
    public void OnStartAfterAttack3Clip()
    {
        SoundManager.Instance.PlayEffect3(afterAttack3Clip);
    }
    public void OnStartAttack1LeftProjectile()
    {
        // Picks a new random start angle before each start, so with the defaults every volley
        // begins somewhere between -60 and -30 degrees.
        attack1LeftProjectiles.SetStartAngle(UnityEngine.Random.Range(attack1LeftMinStartAngle, attack1LeftMaxStartAngle));
        attack1LeftProjectiles.StartFire();
    }
    public void OnStopAttack1LeftProjectile()
    {
        attack1LeftProjectiles.StopFire();
    }
    public void OnStartAttack1RightProjectile()
    {
        attack1RightProjectiles.StartFire();
    }
    public void OnStopAttack1RightProjectile()
    {
        attack1RightProjectiles.StopFire();
    }
    /// <summary>
    /// The dead check keeps a finishing attack from putting a dying boss back into Idle, where
    /// Update would resume the pattern.
    /// </summary>
    public override void OnFinishAttack()
    {
        if (!IsDead())
        {
            base.OnFinishAttack();
            SetState(State.Idle);
        }
    }
    public void OnStartAttack2Projectile()
    {
        attack2Projectiles.SetStartAngle(UnityEngine.Random.Range(attack2MinStartAngle, attack2MaxStartAngle));
        attack2Projectiles.StartFire();
    }
    /// <summary>
    /// Ends the invincibility set in StartProvoke; entering Idle lets Update's pattern timer run.
    /// </summary>
    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        invincible = false;
        SetState(State.Idle);
    }
    public override void OnFinishAttack2()
    {
        if (!IsDead())
        {
            base.OnFinishAttack2();
            SetState(State.Idle);
        }
    }
    public override void OnFinishAttack3()
    {
        if (!IsDead())
        {
            base.OnFinishAttack3();
            SetState(State.Idle);
        }
    }
    /// <summary>
    /// Returns the assigned elevatorController if there is one, otherwise defers to the base
    /// lookup.
    /// </summary>
    public override BaseDoorController GetElevatorController(BaseDoorController controller)
    {
        if (elevatorController != null)
        {
            return elevatorController;
        }
        return base.GetElevatorController(controller);
    }
    /// <summary>
    /// Private overload with the same steps as StopAllProjectiles: it stops all three emitters and
    /// resets the pool only when removeToo is true.
    /// </summary>
    private void UnLockObstacle(bool removeToo)
    {
        attack1LeftProjectiles.StopFire();
        attack1RightProjectiles.StopFire();
        attack2Projectiles.StopFire();
        if (removeToo)
        {
            objectPool.Reset();
        }
    }
    /// <summary>
    /// These Alt handlers have the same bodies as the clip and emitter handlers above.
    /// </summary>
    public void OnPlayProvokeOutClipAlt()
    {
        SoundManager.Instance.PlayEffect3(provokeOutClip);
    }
    public void OnStartAttackClipAlt()
    {
        SoundManager.Instance.PlayEffect3(attackClip);
    }
    public void OnStartAfterAttackClipAlt()
    {
        SoundManager.Instance.PlayEffect3(afterAttackClip);
    }
    public void OnStartAttack2ClipAlt()
    {
        SoundManager.Instance.PlayEffect3(attack2Clip);
    }
    public void OnStartAfterAttack2ClipAlt()
    {
        SoundManager.Instance.PlayEffect3(afterAttack2Clip);
    }
    public void OnStartAttack3ClipAlt()
    {
        SoundManager.Instance.PlayEffect3(attack3Clip);
    }
    public void OnStartAfterAttack3ClipAlt()
    {
        SoundManager.Instance.PlayEffect3(afterAttack3Clip);
    }
    public void OnStartAttack1LeftProjectileAlt()
    {
        attack1LeftProjectiles.SetStartAngle(UnityEngine.Random.Range(attack1LeftMinStartAngle, attack1LeftMaxStartAngle));
        attack1LeftProjectiles.StartFire();
    }
    public void OnStopAttack1LeftProjectileAlt()
    {
        attack1LeftProjectiles.StopFire();
    }
    public void OnStartAttack1RightProjectileAlt()
    {
        attack1RightProjectiles.StartFire();
    }
    public void OnStopAttack1RightProjectileAlt()
    {
        attack1RightProjectiles.StopFire();
    }
    public void OnStartAttack2ProjectileAlt()
    {
        attack2Projectiles.SetStartAngle(UnityEngine.Random.Range(attack2MinStartAngle, attack2MaxStartAngle));
        attack2Projectiles.StartFire();
    }
    /// <summary>
    /// Ends the slow looped pose set by Init: it restores animator speed to 1, disables the loop
    /// helper, plays provokeEyeClip and sets Provoke again.
    /// </summary>
    public override void WakeUp()
    {
        base.WakeUp();
        SetState(State.Provoke);
        m_Animator.speed = 1f;
        animationLoop.enabled = false;
        SoundManager.Instance.PlayEffect3(provokeEyeClip);
    }
}
