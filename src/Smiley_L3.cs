/*
 * Runs a boss enemy that repeats a list of steps: attacks, idle waits and moves. After it is
 * damaged, it switches to a faster list with larger bullets. CheckNextPattern reads the current
 * step, sets the state and any move flags, and advances the index. The OnFinish… callbacks call
 * CheckNextPattern again, which keeps the cycle going, and OnFinishProvoke starts the first step.
 * All movement goes through the shared FollowMove: either a jump to a fixed spot or a chase after
 * the player. Projectile emitters are set up in InitAttack and started or stopped by the public
 * On… methods.
 */
using UnityEngine;

public class Smiley_L3 : EnemyObject
{
    /// <summary>
    /// The Attack entries start attacks. The Idle and Move entries set how many idle or move
    /// finishes pass before the next step is read. Unity stores enum arrays by number, so changing
    /// these values would remap patterns already saved in the inspector.
    /// </summary>
    public enum AttackPattern
    {
        Attack1 = 0,
        Attack2 = 1,
        Attack3 = 2,
        Idle1Time = 3,
        Idle3Time = 4,
        Move1Time = 5,
        Move3Time = 6,
    }

    /// <summary>
    /// Steps are taken in order and wrap to the start. The array is indexed after the wrap to zero,
    /// so it needs at least one entry.
    /// </summary>
    [Header("-- Smiley L3 --")] public AttackPattern[] attackPattern = new AttackPattern[] { };
    public AttackPattern[] attackPattern_Damaged = new AttackPattern[] { };
    /// <summary>
    /// Chase speed in the damaged state is speed × this, e.g. 2 × 1.5 = 3.
    /// </summary>
    public float damagedSpeedRate = 1.5f;

    /// <summary>
    /// The body scales are applied in Init for the normal state and in OnFinishProvoke for the
    /// damaged state. The bullet scales are applied through SetDynamicScale in InitAttack.
    /// </summary>
    [Header("-- Common --")] public float normalBodyScale = 2f;
    public float damagedBodyScale = 2.4f;
    public float normalBulletScale = 4.0f;
    public float damagedBulletScale = 8f;
    public GameObject angryMark;

    public ObjectPool objectPool;
    public FollowMove followMove;

    [Header("-- Move Attack--")] public SpiralProjectiles moveBullets;
    public Transform moveBulletStartPosition;
    public float moveBulletSpeed;
    public float moveBulletSpeed_Damaged;
    public float moveBulletFireInterval;
    public float moveBulletAngleSpeed;

    [Header("-- Attack1 Shake Head --")] public Transform attack1StartPosition;
    public SpiralProjectiles attack1LeftBullets;
    public SpiralProjectiles attack1RightBullets;
    public Transform attack1BulletLeftStartPosition;
    public Transform attack1BulletRightStartPosition;
    public float attack1BulletSpeed = 3f;
    public float attack1BulletSpeed_Damaged = 3.4f;
    public float attack1FireInterval = 0.08f;
    public float attack1LeftAngleSpeed = -12f;
    public float attack1RightAngleSpeed = 12f;
    public int attack1ParallelCount = 2;
    public float attack1ParallelDecreaseSpeedPer = 0.2f;

    [Header("-- Attack2 Laser and Bullet --")]
    public Transform attack2StartPosition;

    public Transform attack2BulletStartPosition;
    public CircleProjectiles circleProjectiles;
    public float circleBulletSpeed1 = 4.0f;
    public float circleBulletSpeed1_Damaged = 4.4f;
    public float circleBulletSpeed2 = 3.7f;
    public float circleBulletSpeed2_Damaged = 4.1f;
    /// <summary>
    /// Passed to circleProjectiles.Init as the third argument, picked by damage state.
    /// </summary>
    public int circleBulletCount = 20;
    public int circleBulletCount_Damaged = 24;

    [Header("-- Attack3 Mini Smiley --")] public Transform attack3StartPosition;
    public Transform attack3MiniStartPosition;
    public SmileyMiniSpawner smileyMiniSpawner;
    /// <summary>
    /// OnSpawnMiniSmiley spawns one mini for each entry, using that angle.
    /// </summary>
    public float[] smileyJumpAngleArray;

    /// <summary>
    /// Refers to whichever of the two pattern arrays InitAttack chose.
    /// </summary>
    private AttackPattern[] m_AttackPattern;
    /// <summary>
    /// Index of the next step. It is reset in InitAttack, wrapped in CheckNextPattern, and
    /// incremented after each dispatch.
    /// </summary>
    private uint m_AttackIndex;
    /// <summary>
    /// Jump speed is distance ÷ this, so the trip takes the same time at any distance. For example,
    /// 6 units ÷ (12/22 ≈ 0.545) ≈ 11 units/s.
    /// </summary>
    private readonly float k_Attack2JumpDuration = 12f / 22f;
    private readonly float k_Move2JumpDuration = 20f / 30f;
    /// <summary>
    /// Set by the Idle/Move steps and counted down in OnFinishIdle and OnFinishMove.
    /// </summary>
    private int m_IdleCount;
    private int m_MoveCount;

    /// <summary>
    /// Set by CheckNextPattern so that StartMove heads to an attack start spot and OnFinishMove
    /// turns the move into that attack.
    /// </summary>
    private bool m_IsMoveForAttack1;
    private bool m_IsMoveForAttack3;


    protected override void OnValidate()
    {
        base.OnValidate();
        // Only reports the value; it is not clamped.
        if (moveBulletFireInterval < 0.03f)
        {
            Debug.LogError("moveBulletFireInterval < 0.03f");
        }
    }

    protected override void StartAttack2()
    {
        base.StartAttack2();

        // Clears the follow target and gives a fixed destination. The speed is chosen so the jump
        // lasts k_Attack2JumpDuration.
        followMove.secondFixedTargetPosition = attack2StartPosition.position;
        followMove.targetTransform = null;
        followMove.ChangeSpeed(Vector3.Distance(transform.position, followMove.secondFixedTargetPosition) /
                               k_Attack2JumpDuration);
    }

    /// <summary>
    /// Called from Init. It restarts the pattern and configures every emitter for the current
    /// damage state. The two branches differ only in speeds, counts, scales and the angry mark.
    /// </summary>
    protected override void InitAttack()
    {
        base.InitAttack();
        m_AttackIndex = 0;
        if (m_DamageState == DamageState.Normal)
        {
            m_Speed = speed;
            m_AttackPattern = attackPattern;

            moveBullets.Init(moveBulletStartPosition, moveBulletSpeed, moveBulletFireInterval, -90f,
                moveBulletAngleSpeed);
            attack1LeftBullets.Init(attack1BulletLeftStartPosition, attack1BulletSpeed, attack1FireInterval,
                0, attack1LeftAngleSpeed);
            attack1RightBullets.Init(attack1BulletRightStartPosition, attack1BulletSpeed, attack1FireInterval,
                0, attack1RightAngleSpeed);
            attack1LeftBullets.SetParallelFireValue(attack1ParallelCount, attack1ParallelDecreaseSpeedPer);
            attack1RightBullets.SetParallelFireValue(attack1ParallelCount, attack1ParallelDecreaseSpeedPer);

            // Speed is 0 here because each ring gets its speed from the AttackOneShot call.
            circleProjectiles.Init(attack2BulletStartPosition, 0f, circleBulletCount, 0f, 0f);


            moveBullets.SetDynamicScale(normalBulletScale);
            attack1LeftBullets.SetDynamicScale(normalBulletScale);
            attack1RightBullets.SetDynamicScale(normalBulletScale);
            attack1LeftBullets.SetDynamicScale(normalBulletScale);
            attack1RightBullets.SetDynamicScale(normalBulletScale);
            circleProjectiles.SetDynamicScale(normalBulletScale);

            angryMark.SetActive(false);
        }
        else
        {
            m_Speed = speed * damagedSpeedRate;
            m_AttackPattern = attackPattern_Damaged;

            moveBullets.Init(moveBulletStartPosition, moveBulletSpeed_Damaged, moveBulletFireInterval, -90f,
                moveBulletAngleSpeed);
            attack1LeftBullets.Init(attack1BulletLeftStartPosition, attack1BulletSpeed_Damaged, attack1FireInterval,
                0, attack1LeftAngleSpeed);
            attack1RightBullets.Init(attack1BulletRightStartPosition, attack1BulletSpeed_Damaged, attack1FireInterval,
                0, attack1RightAngleSpeed);
            attack1LeftBullets.SetParallelFireValue(attack1ParallelCount, attack1ParallelDecreaseSpeedPer);
            attack1RightBullets.SetParallelFireValue(attack1ParallelCount, attack1ParallelDecreaseSpeedPer);

            circleProjectiles.Init(attack2BulletStartPosition, 0f, circleBulletCount_Damaged, 0f, 0f);

            moveBullets.SetDynamicScale(damagedBulletScale);
            attack1LeftBullets.SetDynamicScale(damagedBulletScale);
            attack1RightBullets.SetDynamicScale(damagedBulletScale);
            attack1LeftBullets.SetDynamicScale(damagedBulletScale);
            attack1RightBullets.SetDynamicScale(damagedBulletScale);
            circleProjectiles.SetDynamicScale(damagedBulletScale);

            angryMark.SetActive(true);
        }

        // Runs in both states.
        smileyMiniSpawner.Init(attack3MiniStartPosition);
    }

    /// <summary>
    /// Hit reactions may change the state only while idle. During moves, attacks and provoke this
    /// returns false.
    /// </summary>
    protected override bool CanChangeHitState()
    {
        if (m_State == State.Idle)
        {
            return true;
        }

        return false;
    }

    public void OnStopAttack1Left()
    {
        attack1LeftBullets.StopFire();
    }

    public void OnStopAttack1Right()
    {
        attack1RightBullets.StopFire();
    }

    public void OnFireAttack1Left(float startAngle)
    {
        // The angle is set before StartFire so firing begins at that angle.
        attack1LeftBullets.SetStartAngle(startAngle);
        attack1LeftBullets.StartFire();
    }

    public void OnFireAttack1Right(float startAngle)
    {
        attack1RightBullets.SetStartAngle(startAngle);
        attack1RightBullets.StartFire();
    }

    /// <summary>
    /// circleProjectiles is not stopped here because it is only used through AttackOneShot.
    /// </summary>
    private void StopAllProjectiles()
    {
        moveBullets.StopFire();
        attack1LeftBullets.StopFire();
        attack1RightBullets.StopFire();

        // 낮은확률로 사운드가 켜져있는걸 껏다.
        SoundManager.Instance.StopEffect3Loop();
    }

    /// <summary>
    /// Clears following and both move flags first, so intent from the previous step cannot reach
    /// StartMove or OnFinishMove. It does nothing if this enemy is dead, and it idles if the stage
    /// has stopped or the player is dead.
    /// </summary>
    private void CheckNextPattern()
    {
        followMove.isFollow = false;
        m_IsMoveForAttack1 = false;
        m_IsMoveForAttack3 = false;

        if (IsDead())
        {
            return;
        }

        if (!StageManager.Instance.isPlaying || m_Player.IsDead())
        {
            SetState(State.Idle);
            return;
        }

        // The wrap happens before indexing. The increment at the end can push the index one past
        // the last entry.
        if (m_AttackIndex >= m_AttackPattern.Length)
        {
            m_AttackIndex = 0;
        }

        switch (m_AttackPattern[m_AttackIndex])
        {
            case AttackPattern.Attack1:
                m_IsMoveForAttack1 = true;
                SetState(State.Move, true);
                break;

            case AttackPattern.Attack2:
                SetState(State.Attack2);
                break;

            case AttackPattern.Attack3:
            {
                // While minis are still alive, Attack3 is skipped. Example: with [Attack3,
                // Idle1Time] and minis alive, index 0 recurses to index 1. Idle1Time is chosen and
                // the index becomes 2. The early return then stops this call from incrementing a
                // second time.
                if (smileyMiniSpawner.GetRemainCount() > 0)
                {
                    m_AttackIndex++;
                    CheckNextPattern();
                    return;
                }

                // Attack1 and Attack3 first move to their start spot. OnFinishMove then switches
                // to the attack itself.
                m_IsMoveForAttack3 = true;
                SetState(State.Move, true);
                break;
            }
            case AttackPattern.Idle1Time:
                m_IdleCount = 1;
                SetState(State.Idle, true);
                break;

            case AttackPattern.Idle3Time:
                m_IdleCount = 3;
                SetState(State.Idle, true);
                break;

            case AttackPattern.Move1Time:
                m_MoveCount = 1;
                SetState(State.Move, true);
                break;

            case AttackPattern.Move3Time:
                m_MoveCount = 3;
                SetState(State.Move, true);
                break;
        }

        m_AttackIndex++;
    }

    public override void WakeUp()
    {
        // NOTE : Provoke 상태로 전환
        base.WakeUp();
        SetState(State.Provoke);
    }

    /// <summary>
    /// While alive, touching the player pulls the player back from the boss's position.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player") && !IsDead())
        {
            m_Player.StartPullBack(transform.position);
        }
    }

    public override void StartProvoke()
    {
        // Invincible for the whole provoke, with following and projectiles stopped.
        // OnFinishProvoke clears invincible.
        invincible = true;
        followMove.isFollow = false;

        StopAllProjectiles();

        if (m_DamageState == DamageState.Normal)
        {
            base.StartProvoke();
        }
        else
        {
            m_Animator.SetTrigger(MetaData.Provoke);
            SoundManager.Instance.PlayEffect(damagedClip);
            ChangeDamagedImage(false);
        }
    }

    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();

        // Only the damaged state enlarges the body. Init resets it to normalBodyScale.
        if (damagedState == DamageState.Damaged)
        {
            transform.localScale = new Vector3(damagedBodyScale, damagedBodyScale, 1f);
        }

        invincible = false;

        // The end of provoke is what starts the pattern cycle.
        CheckNextPattern();
    }

    public void OnSpawnMiniSmiley()
    {
        // An empty angle array spawns nothing. Repeated angles spawn several minis along the same
        // path.
        for (var i = 0; i < smileyJumpAngleArray.Length; i++)
        {
            var angle = smileyJumpAngleArray[i];
            smileyMiniSpawner.Spawn(angle);
        }
    }

    public override void OnFinishMove()
    {
        base.OnFinishMove();
        // A move made for an attack hands straight over to that attack and does not count toward
        // m_MoveCount.
        if (m_IsMoveForAttack1)
        {
            SetState(State.Attack);
            return;
        }

        if (m_IsMoveForAttack3)
        {
            SetState(State.Attack3);
            return;
        }

        if (m_Player.isDead)
        {
            SetState(State.Idle);
            return;
        }

        // Move3Time sets 3, and each finished move counts 2, 1, 0. The third finish reads the next
        // step.
        if (--m_MoveCount <= 0)
        {
            CheckNextPattern();
        }
    }

    public void OnStopMoveBullet()
    {
        moveBullets.StopFire();
    }

    public void OnStartMoveBullet()
    {
        moveBullets.StartFire();
    }

    public void OnStartJump()
    {
        // Following is on only between start and stop of the jump, so the body moves only in that
        // window.
        followMove.isFollow = true;
    }

    public void OnStopJump()
    {
        followMove.isFollow = false;
    }

    public override void OnFinishAttack3()
    {
        base.OnFinishAttack3();

        CheckNextPattern();
    }

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();

        // Returns without advancing, which leaves the boss idle when the stage stops or either
        // side is dead.
        if (!StageManager.Instance.isPlaying || m_Player.IsDead() || IsDead())
        {
            return;
        }

        // Idle3Time needs three idle finishes before the next step is read.
        if (--m_IdleCount <= 0)
        {
            CheckNextPattern();
        }
    }

    /// <summary>
    /// Fires two rings with the same bullet count at two speeds, using the damaged values when
    /// damaged.
    /// </summary>
    public void OnFireCircleBullets2()
    {
        if (m_DamageState == DamageState.Normal)
        {
            circleProjectiles.AttackOneShot(circleBulletSpeed1);
            circleProjectiles.AttackOneShot(circleBulletSpeed2);
        }
        else
        {
            circleProjectiles.AttackOneShot(circleBulletSpeed1_Damaged);
            circleProjectiles.AttackOneShot(circleBulletSpeed2_Damaged);
        }
    }

    public override void Init()
    {
        // Order matters: the pool is reset, following and firing are stopped, then InitAttack
        // configures for the current damage state, and finally the body scale is reset.
        base.Init();

        // NOTE : 시작하자 마자 비활성화된 투사체들 씬에서 안좋은 영향을 끼친다.
        objectPool.Reset();

        followMove.isFollow = false;
        StopAllProjectiles();
        InitAttack();
        transform.localScale = new Vector3(normalBodyScale, normalBodyScale, 1f);
    }

    public void OnFireCircleBullets()
    {
        if (m_DamageState == DamageState.Normal)
        {
            circleProjectiles.AttackOneShot(circleBulletSpeed1);
            circleProjectiles.AttackOneShot(circleBulletSpeed2);
        }
        else
        {
            circleProjectiles.AttackOneShot(circleBulletSpeed1_Damaged);
            circleProjectiles.AttackOneShot(circleBulletSpeed2_Damaged);
        }
    }

    public override void OnFinishAttack2()
    {
        base.OnFinishAttack2();

        CheckNextPattern();
    }

    protected override void StartMove()
    {
        base.StartMove();

        // Attack moves jump to a fixed spot at distance ÷ (20/30 ≈ 0.667 s), e.g. 4 units → 6
        // units/s. Plain moves chase the player at m_Speed.
        if (m_IsMoveForAttack1 || m_IsMoveForAttack3)
        {
            if (m_IsMoveForAttack1)
            {
                followMove.secondFixedTargetPosition = attack1StartPosition.position;
            }
            else if (m_IsMoveForAttack3)
            {
                followMove.secondFixedTargetPosition = attack3StartPosition.position;
            }

            m_Animator.SetFloat(MetaData.moveSpeedRateHashId, 1f);
            followMove.targetTransform = null;
            followMove.ChangeSpeed(Vector3.Distance(transform.position, followMove.secondFixedTargetPosition) /
                                   k_Move2JumpDuration);
        }
        else
        {
            m_Animator.SetFloat(MetaData.moveSpeedRateHashId,
                -1f); // NOTE : [C_S]로 가지않고 Player 방향으로 움직일 경우 Reverse Ani 실행 
            followMove.targetTransform = m_PlayerObject.transform;
            followMove.ChangeSpeed(m_Speed);
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    public void OnSpawnMiniSmiley2()
    {
        for (var i = 0; i < smileyJumpAngleArray.Length; i++)
        {
            var angle = smileyJumpAngleArray[i];
            smileyMiniSpawner.Spawn(angle);
        }
    }

    protected override void StartDie()
    {
        base.StartDie();

        // Stops everything and kills every spawned mini through the spawner.
        followMove.isFollow = false;
        StopAllProjectiles();

        smileyMiniSpawner.EveryDie();
        StartCoroutine(ChangeToSolid());
    }

    /// <summary>
    /// Reached after Attack1. The next step is read at once.
    /// </summary>
    public override void OnFinishAttack()
    {
        base.OnFinishAttack();

        CheckNextPattern();
    }

    /// <summary>
    /// Same effect as OnStopMoveBullet.
    /// </summary>
    public void OnStopMoveBullet3()
    {
        moveBullets.StopFire();
    }

    /// <summary>
    /// Same effects as OnStartJump and OnStopJump.
    /// </summary>
    public void OnStartJump2()
    {
        followMove.isFollow = true;
    }

    public void OnStopJump2()
    {
        followMove.isFollow = false;
    }

    /// <summary>
    /// These mirror the Attack1 left/right fire and stop methods above.
    /// </summary>
    public void OnFireAttack1Left2(float startAngle)
    {
        attack1LeftBullets.SetStartAngle(startAngle);
        attack1LeftBullets.StartFire();
    }

    public void OnStopAttack1Right2()
    {
        attack1RightBullets.StopFire();
    }

    public void OnStartMoveBullet2()
    {
        moveBullets.StartFire();
    }

    public void OnStopAttack1Left2()
    {
        attack1LeftBullets.StopFire();
    }

    public void OnFireAttack1Right2(float startAngle)
    {
        attack1RightBullets.SetStartAngle(startAngle);
        attack1RightBullets.StartFire();
    }
}
