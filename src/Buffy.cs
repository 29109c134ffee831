/*
 * Runs a boss enemy's attack cycle on top of EnemyObject and a required FollowMove component.
 * After Provoke it jumps repeatedly toward the player's position, clamped to a rectangle. After
 * m_JumpAttackLimit landings it moves to projectilePosition and plays Attack2 when undamaged or
 * Attack3 when damaged, then returns to Attack. InitAttack chooses spanner or pipe projectiles,
 * speeds and counts from the damage state. m_IsMoveForProvoke marks the damaged state's one-off
 * run back to m_ProvokePosition. During that run, hit changes, guide lines and jump projectiles
 * are held back.
 */
using UnityEngine;

[RequireComponent(typeof(FollowMove))]
public class Buffy : EnemyObject
{
    [Header("Buffy")]
    public bool isNormalMode;
    public AudioClip provokePipeProkenClip;
    public Sprite pipeSprite;
    public Sprite spannerSprite;
    public GameObject pipeFloorObject;
    public SpriteRenderer[] spannerSpriteArray;
    public Transform moveBoundaryUpLeft;
    public Transform moveBoundaryRightDown;

    public GameObject pipeProjectile;
    public GameObject spannerProjectile;

    public LinearProjectiles linearProjectile;
    public Transform attackPositionTransform;

    public SpiralProjectiles spiralProjectile;
    public Transform jumpAttackPosition;

    public CircleGuideLine circleGuideLine;
    public ObjectPoolController objectPool;

    private const float k_ProjectileStartAngle = 3.14159265358979f;

    private FollowMove m_FollowMove;
    private int m_JumpAttackLimit;
    private int m_JumpAttackCount;
    private int m_ProjectileCount;
    private float m_ProjectileAngleInterval;
    /// <summary>
    /// True from the first damaged StartProvoke pass until the second pass, which comes after the
    /// run back to m_ProvokePosition has landed.
    /// </summary>
    private bool m_IsMoveForProvoke;

    public float damagedSpeedRate = 1.5f;
    public int jumpAttackLimit = 2;
    public int jumpAttackLimit_Damaged = 2;

    public int spannerProjectileCount = 3;
    public int pipeProjectileCount = 5;
    public float spannerProjectileSpeed = 4.2f;
    public float pipeProjectileSpeed = 4.5f;
    public float spannerProjectileAngleInterval = 25f;
    public float pipeProjectileAngleInterval = 21f;

    public Vector3 projectilePosition = new Vector3(0, 2.2f, 0);
    public int jumpProjectileCount = 6;
    public int jumpProjectileCount_Damaged = 8;
    public float jumpProjectileSpeed = 2f;
    public float jumpProjectileSpeed_Damaged = 2f;

    private Vector3 m_ProvokePosition = new Vector3(0, 0.316f, 0);
    /// <summary>
    /// Length of one jump move. It sizes the guide-line reach as speed times duration, and it sets
    /// the provoke-run speed so the run takes this long. For example, a distance of 3.4 gives a
    /// speed of 3.4 / 0.7647 ≈ 4.45.
    /// </summary>
    private readonly float k_AttackMoveDuration = 0.7647059f;

    public override void Init()
    {
        base.Init();
        m_IsMoveForProvoke = false;
        // Puts the spanner sprites back and hides the pipe floor for a fresh start.
        SetPipesSpriteAndFloorActive(false);
        linearProjectile.Reset();
        InitAttack();
    }

    public void OnPipesAndFloorActive()
    {
        SoundManager.Instance.PlayEffect(provokePipeProkenClip);
        SetPipesSpriteAndFloorActive(true);
    }

    /// <summary>
    /// Swaps every renderer in spannerSpriteArray to the pipe or spanner sprite, and shows the
    /// floor object only when active is true.
    /// </summary>
    private void SetPipesSpriteAndFloorActive(bool active)
    {
        if (active)
        {
            for (int i = 0; i < spannerSpriteArray.Length; i++)
            {
                spannerSpriteArray[i].sprite = pipeSprite;
            }
        }
        else
        {
            for (int i = 0; i < spannerSpriteArray.Length; i++)
            {
                spannerSpriteArray[i].sprite = spannerSprite;
            }
        }

        pipeFloorObject.SetActive(active);
    }

    private void OnTargetArrivedEvent(bool isPriorityTarget)
    {
    }

    protected override void PostSetState()
    {
        base.PostSetState();
        // Every state change stops following; movement resumes only when OnFollowMoveStart sets
        // isFollow again.
        m_FollowMove.isFollow = false;
    }

    public override void WakeUp()
    {
        base.WakeUp();
        SetState(State.Provoke);
    }

    private void FireStop()
    {
        linearProjectile.StopFire();
        spiralProjectile.StopFire();
    }

    protected override void StartDie()
    {
        base.StartDie();
        FireStop();
        m_FollowMove.isFollow = false;
        StartCoroutine(ChangeToSolid());
    }

    public override void OnFinishHit()
    {
        // The base hit-finish handling is skipped while the provoke run is underway.
        if (m_IsMoveForProvoke) return;
        base.OnFinishHit();
    }

    public override void OnFinishAttack2()
    {
        if (IsDead())
        {
            return;
        }
        base.OnFinishAttack2();

        if (m_Player.isDead)
        {
            SetState(State.Idle);
        }
        else
        {
            SetState(State.Attack);
        }
    }

    protected override void StartMove()
    {
        // The Move state always heads to the fixed projectilePosition, and OnFinishMove tests
        // arrival against that same point.
        m_FollowMove.secondFixedTargetPosition = projectilePosition;
        base.StartMove();
    }

    /// <summary>
    /// A hit may interrupt only Idle, or Attack while standing still and not on the provoke run.
    /// </summary>
    protected override bool CanChangeHitState()
    {
        if (m_State == State.Idle)
        {
            return true;
        }
        else if (m_State == State.Attack && !m_FollowMove.isFollow && !m_IsMoveForProvoke)
        {
            return true;
        }

        return false;
    }

    public void OnFollowMoveStart(int isAttackMove)
    {
        m_FollowMove.isFollow = true;

        // Only a value of 1 plays the attack clip; any other value starts the move silently.
        if (isAttackMove == 1)
            SoundManager.Instance.PlayEffect(attackClip);
    }

    protected override void InitAttack()
    {
        base.InitAttack();
        FireStop();
        m_JumpAttackCount = 0;

        // The damaged branch scales jump speed, so speed 3 with rate 1.5 gives 4.5. It also swaps
        // in pipe projectiles and their counts, speeds and spacing.
        if (m_DamageState == DamageState.Normal)
        {
            m_Speed = speed;
            m_JumpAttackLimit = jumpAttackLimit;
            linearProjectile.nameObject = spannerProjectile;
            m_ProjectileCount = spannerProjectileCount;
            linearProjectile.SetValue(attackPositionTransform, spannerProjectileSpeed, 0);
            m_ProjectileAngleInterval = spannerProjectileAngleInterval;
            spiralProjectile.nameObject = spannerProjectile;
            spiralProjectile.Init(jumpAttackPosition, jumpProjectileSpeed, 0, -90, 0, 1000);
            spiralProjectile.SetDiretionCount(jumpProjectileCount);
        }
        else
        {
            m_Speed = speed * damagedSpeedRate;
            m_JumpAttackLimit = jumpAttackLimit_Damaged;
            linearProjectile.nameObject = pipeProjectile;
            m_ProjectileCount = pipeProjectileCount;
            linearProjectile.SetValue(attackPositionTransform, pipeProjectileSpeed, 0);
            m_ProjectileAngleInterval = pipeProjectileAngleInterval;
            spiralProjectile.nameObject = pipeProjectile;
            spiralProjectile.Init(jumpAttackPosition, jumpProjectileSpeed_Damaged, 0, -90, 0, 1000);
            spiralProjectile.SetDiretionCount(jumpProjectileCount_Damaged);
        }
    }

    public override void OnFinishAttack()
    {
        if (IsDead())
        {
            return;
        }
        base.OnFinishAttack();

        // The provoke run lands exactly on m_ProvokePosition and re-enters Provoke, which then
        // takes the second branch of StartProvoke.
        if (m_IsMoveForProvoke)
        {
            transform.position = m_ProvokePosition;
            SetState(State.Provoke);
            return;
        }

        if (m_Player.isDead)
        {
            SetState(State.Idle);
        }
        else
        {
            // The next jump is retargeted before counting. With a limit of 2, the second landing
            // resets the count and switches to Move instead.
            SetAttackTargetPosition();
            m_JumpAttackCount++;

            if (m_JumpAttackCount >= m_JumpAttackLimit)
            {
                m_JumpAttackCount = 0;
                SetState(State.Move);
            }
        }
    }

    protected override void StartAttack()
    {
        base.StartAttack();

        // The provoke run has already set its own target and speed in StartProvoke.
        if (!m_IsMoveForProvoke)
        {
            SetAttackTargetPosition();
        }
    }

    private void SetAttackTargetPosition()
    {
        // The target is the player's position plus targetOffset, then clamped so y lies between
        // the RightDown and UpLeft heights and x between UpLeft and RightDown. With UpLeft at (-5,
        // 3), RightDown at (5, -3) and a target of (7, 4), the result is (5, 3).
        m_FollowMove.secondFixedTargetPosition = m_PlayerObject.transform.position + m_FollowMove.targetOffset;
        m_FollowMove.ChangeSpeed(m_Speed);

        m_FollowMove.secondFixedTargetPosition.y = Mathf.Min(m_FollowMove.secondFixedTargetPosition.y, moveBoundaryUpLeft.position.y);
        m_FollowMove.secondFixedTargetPosition.y = Mathf.Max(m_FollowMove.secondFixedTargetPosition.y, moveBoundaryRightDown.position.y);
        m_FollowMove.secondFixedTargetPosition.x = Mathf.Max(m_FollowMove.secondFixedTargetPosition.x, moveBoundaryUpLeft.position.x);
        m_FollowMove.secondFixedTargetPosition.x = Mathf.Min(m_FollowMove.secondFixedTargetPosition.x, moveBoundaryRightDown.position.x);
    }

    public void OnShowCircleGuideLine()
    {
        if (m_IsMoveForProvoke) return;

        // The guide circle marks where one jump lands: the target itself if it is reachable within
        // k_AttackMoveDuration at m_Speed, otherwise the farthest point along the way, lowered by
        // 0.32.
        Vector3 targetPosition = Vector3.MoveTowards(transform.position, m_FollowMove.secondFixedTargetPosition, m_Speed * k_AttackMoveDuration);
        targetPosition.y -= 0.32f;
        circleGuideLine.ShowGuideLine(targetPosition, new Vector3(3.5f, 3.5f));
    }

    protected override void StartAttack2()
    {
        base.StartAttack2();
        SoundManager.Instance.PlayEffect(attack2Clip);
    }

    protected override void StartAttack3()
    {
        base.StartAttack3();
        SoundManager.Instance.PlayEffect(attack2Clip);
    }

    public void OnAttack2PuchSound()
    {
        SoundManager.Instance.PlayEffect(afterAttack2Clip);
    }

    // 일반
    public void OnStartProjectile()
    {
        // The fan is centred on -90 degrees. Three spanners 25 apart start at -90 - 25 = -115 and
        // fire at -115, -90 and -65. Five pipes 21 apart span -132 to -48.
        float directionAngleZ = -90f - (m_ProjectileCount - 1) * m_ProjectileAngleInterval * 0.5f;
        for (int i = 0; i < m_ProjectileCount; i++)
        {
            float directionAngle = directionAngleZ + i * m_ProjectileAngleInterval;
            linearProjectile.StartFire(directionAngle, 1000);
        }
    }

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();

        // Attacking resumes only while the stage is playing and the player lives; otherwise no new
        // state is set here.
        if (SceneSingleton<StageManager>.Instance.isPlaying && !m_Player.IsDead())
        {
            SetState(State.Attack);
        }
    }

    public override void OnFinishAttack3()
    {
        if (IsDead())
        {
            return;
        }
        base.OnFinishAttack2();

        // As after Attack2, a dead player sends the boss to Idle and a living one back to jump
        // attacks.
        if (m_Player.isDead)
        {
            SetState(State.Idle);
        }
        else
        {
            SetState(State.Attack);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        m_FollowMove = GetComponent<FollowMove>();
    }

    public override void OnFinishMove()
    {
        if (IsDead())
        {
            return;
        }
        base.OnFinishMove();

        m_FollowMove.isFollow = false;

        // Arrival within 0.2 of projectilePosition picks the volley state by damage; if the boss
        // has not arrived, no state is set here.
        if (Utils.IsArrived(transform.position, projectilePosition, 0.2f))
        {
            if (m_DamageState == DamageState.Damaged)
            {
                SetState(State.Attack3);
            }
            else
            {
                SetState(State.Attack2);
            }
        }
    }

    public void OnFollowMoveStop()
    {
        m_FollowMove.isFollow = false;
    }

    public void OnAttackLandingSound()
    {
        SoundManager.Instance.PlayEffect(afterAttackClip);
    }

    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        // This ends the invincibility that StartProvoke set. An undamaged boss opens with jumps, a
        // damaged one with the projectile volley.
        invincible = false;
        if (m_DamageState == DamageState.Normal)
        {
            SetState(State.Attack);
        }
        else
        {
            SetState(State.Attack2);
        }
    }

    public void OnStartJumpProjectile()
    {
        // Spiral shots are skipped during the provoke run and in normal mode.
        if (!m_IsMoveForProvoke && !isNormalMode)
        {
            spiralProjectile.FireOneShot();
        }
    }

    public override void StartProvoke()
    {
        invincible = true;
        // FollowMove is re-initialised on every provoke with the current speed and an empty
        // arrival callback.
        m_FollowMove.Init(m_Speed, OnTargetArrivedEvent, 0.01f);

        if (m_DamageState == DamageState.Normal)
        {
            base.StartProvoke();
            SoundManager.Instance.PlayEffect(provokeClip);
        }
        else
        {
            // The first damaged pass turns the provoke into a forced Attack jump back to
            // m_ProvokePosition, timed to last k_AttackMoveDuration. The second pass, reached from
            // OnFinishAttack, clears the flag, triggers Dash and plays the damaged clip without
            // calling base.StartProvoke.
            if (!m_IsMoveForProvoke)
            {
                ChangeDamagedImage(false);
                m_IsMoveForProvoke = true;
                m_FollowMove.secondFixedTargetPosition = m_ProvokePosition;
                m_FollowMove.ChangeSpeed(Vector3.Distance(transform.position, m_ProvokePosition) / k_AttackMoveDuration);
                SetState(State.Attack, true);
            }
            else
            {
                m_IsMoveForProvoke = false;
                m_Animator.SetTrigger(MetaData.Dash);
                SoundManager.Instance.PlayEffect(damagedClip);
            }
        }
    }
}
