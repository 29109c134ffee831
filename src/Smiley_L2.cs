/*
 * Drives a boss enemy through a repeating list of attack patterns, using a normal list or a
 * damaged list depending on its damage state. CheckNextPattern reads the current entry and
 * switches the state: a jump-move toward a fixed point followed by one of three attacks, or a set
 * number of idle or chase-move cycles. The base class's finish callbacks (OnFinishMove,
 * OnFinishIdle, OnFinishAttack and the rest) lead back to CheckNextPattern, so the loop continues
 * until death, stage end or player death. Public On... hooks switch per-frame flags that Update
 * reads to slide, follow curves or throw stick bombs.
 */
using UnityEngine;
using System.Collections;

public class Smiley_L2 : EnemyObject
{
   public enum AttackPattern
    {
        Attack1,
        Attack2,
        Attack3,
        Idle1Time,
        Idle3Time,
        Move1Time,
        Move3Time,
    }

    [Header("-- Smiley L2 --")]
    public AttackPattern[] attackPattern = new AttackPattern[0];
    public AttackPattern[] attackPattern_Damaged = new AttackPattern[0];
    public float damagedSpeedRate = 1.5f;
    public ObjectPool objectPool;
    public FollowMove followMove;
    public GameObject angryMark;

    [Header("-- Attack1 Slice Attack --")]
    public float attack1MoveSpeed = 4f;
    public float attack1MoveSpeed_Damaged = 4f;
    /// <summary>
    /// Read each frame during the curved part of Attack1 and added to an offset captured at its
    /// start, so the curve works as a relative path.
    /// </summary>
    public Vector3 attack1MoveCurve;
    public Transform topMovePosition;

    [Header("-- Attack2 Rolling Attack --")]
    public Vector3 attack2MoveCurve;
    public Transform attack2StartPosition;

    [Header("-- Attack3 Popcorn(StickBomb) --")]
    public GameObject smileyStickBombExplosion;
    public Transform attack3StartPosition;
    public Transform attack3ThrowLocalPosition;
    /// <summary>
    /// Seconds between stick-bomb throws while throwing is active.
    /// </summary>
    public float throwInterval = 0.1f;
    public float throwDistanceRange = 0.5f;
    public int throwCountForOnce = 3;
    public int throwCountForOnce_Damaged = 4;
    /// <summary>
    /// The throw offset is scaled by a random factor in this range. With the 0.38 radius that gives
    /// a distance of about 1.14 to 4.94.
    /// </summary>
    public float stickbombMinDistanceRange = 3f;
    public float stickbombMaxDistanceRange = 13f;
    public StickBombController stickBombController;

    private AttackPattern[] m_AttackPattern;
    private Vector3 m_Attack1PositionDiff;
    private Vector3 m_Attack2PositionDiff;
    /// <summary>
    /// Indexes into m_AttackPattern. CheckNextPattern wraps it back to 0 at the end and increments
    /// it after each pick.
    /// </summary>
    private uint m_AttackIndex;
    /// <summary>
    /// Target duration of the jump-move to an attack start point. StartMove divides the distance by
    /// it to get a speed.
    /// </summary>
    private readonly float k_Move2JumpDuration = 0.6666667f;
    private float m_Attack1MoveSpeed;
    private int m_IdleCount;
    private int m_MoveCount;
    private bool m_IsMoveForAttack1;
    private bool m_IsMoveForAttack2;
    private bool m_IsMoveForAttack3;
    private bool m_IsInMoveAttack1;
    private bool m_IsInMoveAttack1Curve;
    private bool m_IsAttack2FollowMove;
    private bool m_RollingHitMode;

    private bool m_IsInThrowingSitckBomb;
    private float m_RemainThrowTime;
    private const float k_StickBombFirePositionRadius = 0.38f;

    public override void OnFinishAttack3()
    {
        base.OnFinishAttack3();
        CheckNextPattern();
    }

    protected override void Awake()
    {
        base.Awake();
        // Preloads 30 stick-bomb explosions so they are ready before the first Attack3.
        SceneSingleton<ExplosionManager>.Instance.Load(smileyStickBombExplosion, 30, true);
    }

    public override void Init()
    {
        base.Init();
        m_IsInMoveAttack1 = false;
        m_IsInMoveAttack1Curve = false;
        m_RollingHitMode = false;
        followMove.isFollow = false;
        // Returns pooled objects and stops any throwing, so a restarted fight begins with no
        // leftovers.
        objectPool.Reset();
        StopAllProjectiles();
        InitAttack();
    }

    protected override void InitAttack()
    {
        base.InitAttack();
        m_AttackIndex = 0;
        // Chooses the tuning set. For example, speed 2 with damagedSpeedRate 1.5 gives a damaged
        // speed of 3. Whichever pattern array is chosen needs at least one entry, because
        // CheckNextPattern indexes it directly.
        if (m_DamageState == EnemyObject.DamageState.Normal)
        {
            m_Speed = speed;
            m_AttackPattern = attackPattern;
            m_Attack1MoveSpeed = attack1MoveSpeed;
            stickBombController.SetValues(throwCountForOnce, throwDistanceRange);
            angryMark.SetActive(false);
        }
        else
        {
            m_Speed = speed * damagedSpeedRate;
            m_AttackPattern = attackPattern_Damaged;
            m_Attack1MoveSpeed = attack1MoveSpeed_Damaged;
            stickBombController.SetValues(throwCountForOnce_Damaged, throwDistanceRange);
            angryMark.SetActive(true);
        }
    }

    protected override bool CanChangeHitState()
    {
        // Hit reactions may change the state only while idle.
        if (m_State == State.Idle)
        {
            return true;
        }
        return false;
    }

    protected override void Update()
    {
        base.Update();
        if (m_State == State.Attack)
        {
            if (m_IsInMoveAttack1)
            {
                transform.Translate(0f, m_Attack1MoveSpeed * Time.deltaTime, 0f);
            }
            else if (m_IsInMoveAttack1Curve)
            {
                // The offset is captured in OnStartAttack1MoveCurve as position minus curve. On
                // the first frame this gives back the same position, and after that the body moves
                // by however much the curve has changed.
                transform.position = attack1MoveCurve + m_Attack1PositionDiff;
            }
        }
        else if (m_State == State.Attack2 || m_State == State.Attack4)
        {
            if (m_IsAttack2FollowMove)
            {
                // Uses the same relative-curve method as Attack1, with the offset captured in
                // StartAttack2 or StartAttack4.
                transform.position = attack2MoveCurve + m_Attack2PositionDiff;
            }
        }
        else if (m_State == State.Attack3 && m_IsInThrowingSitckBomb)
        {
            // StartAttack3 sets the timer to 0, so the first throw happens on the first frame with
            // the flag set. Adding the interval instead of resetting it carries leftover time
            // forward. If a frame is longer than the interval, only one throw happens that frame.
            m_RemainThrowTime -= Time.deltaTime;
            if (m_RemainThrowTime <= 0)
            {
                m_RemainThrowTime += throwInterval;
                stickBombController.StartStickBombs(transform.position, 
                                                    attack3ThrowLocalPosition.localPosition, 
                                                    GetStickBombStartPosition() * Random.Range(stickbombMinDistanceRange, stickbombMaxDistanceRange));
            }
        }
    }

    /// <summary>
    /// Picks a random angle and returns the point at that angle on a circle of radius 0.38 in the
    /// XY plane. Update scales it by the random distance factor.
    /// </summary>
    private Vector3 GetStickBombStartPosition()
    {
        Vector3 num = Vector3.zero;
        float f = Random.Range(-Mathf.PI, Mathf.PI);
        num.x = Mathf.Cos(f) * k_StickBombFirePositionRadius;
        num.y = Mathf.Sin(f) * k_StickBombFirePositionRadius;
        return num;
    }

    private void StopAllProjectiles()
    {
        SoundManager.Instance.StopEffect3Loop();
        m_IsInThrowingSitckBomb = false;
    }

    private void CheckNextPattern()
    {
        // Clears every movement, attack and hit flag before the next pattern is chosen, so nothing
        // from the last action carries over.
        followMove.isFollow = false;
        invincible = false;
        m_IsMoveForAttack1 = false;
        m_IsMoveForAttack2 = false;
        m_IsMoveForAttack3 = false;
        m_IsInMoveAttack1 = false;
        m_IsInMoveAttack1Curve = false;
        m_RollingHitMode = false;
        if (IsDead())
        {
            return;
        }
        // Outside active play, or once the player is dead, the boss idles without advancing the
        // pattern.
        if(!SceneSingleton<StageManager>.Instance.isPlaying || m_Player.IsDead())
        {
            SetState(State.Idle, false);
            return;
        }
        // The index is checked here, not when it is incremented, so it wraps lazily on the next
        // call.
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
                m_IsMoveForAttack2 = true;
                SetState(State.Move, true);
                break;
            case AttackPattern.Attack3:
                m_IsMoveForAttack3 = true;
                SetState(State.Move, true);
                break;
            // The idle and move counts are decremented in OnFinishIdle and OnFinishMove. For
            // example, Idle3Time gives three idle cycles before the next pattern.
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
        base.WakeUp();
        SetState(State.Provoke, false);
    }

    protected override void StartDie()
    {
        base.StartDie();
        followMove.isFollow = false;
        StopAllProjectiles();
        StartCoroutine(ChangeToSolid());
    }

    /// <summary>
    /// After death the body stays visible for 8 seconds, then is hidden and its animator and
    /// collider are disabled. The stage clear dialogue starts 4 seconds later, 12 seconds after
    /// death in total.
    /// </summary>
    protected override IEnumerator ChangeToSolid()
    {
        yield return new WaitForSeconds(8f);
        bodyTransform.gameObject.SetActive(false);
        m_Animator.enabled = false;
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
        yield return new WaitForSeconds(4f);
        StartStageClearDialogue();
    }

    public override void StartProvoke()
    {
        // The boss cannot be hurt during provoke. OnFinishProvoke clears this again.
        invincible = true;
        followMove.isFollow = false;
        StopAllProjectiles();
        if (m_DamageState == EnemyObject.DamageState.Normal)
        {
            base.StartProvoke();
        }
        else
        {
            m_Animator.SetTrigger(MetaData.ProvokeDamaged);
            SoundManager.Instance.PlayEffect(damagedClip);
            ChangeDamagedImage(false);
        }
    }

    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        invincible = false;
        CheckNextPattern();
    }

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();
        // An early return leaves the idle count as it is, so the pattern only advances while play
        // is live.
        if(!SceneSingleton<StageManager>.Instance.isPlaying || m_Player.IsDead() || IsDead())
        {
            return;
        }
        if(--m_IdleCount <= 0)
        {
            CheckNextPattern();
        }
    }

    protected override void StartMove()
    {
        base.StartMove();
        // A jump-move heads for the fixed start point of the pending attack. Its speed is set so
        // the trip takes about 0.667 seconds: a distance of 4 gives a speed of 6. Any other move
        // chases the player at m_Speed.
        if (m_IsMoveForAttack1 || m_IsMoveForAttack2 || m_IsMoveForAttack3)
        {
            if (m_IsMoveForAttack1)
            {
                followMove.secondFixedTargetPosition = topMovePosition.position;
            }
            else if (m_IsMoveForAttack2)
            {
                followMove.secondFixedTargetPosition = attack2StartPosition.position;
            }
            else
            {
                followMove.secondFixedTargetPosition = attack3StartPosition.position;
            }
            m_Animator.SetFloat(MetaData.Y, 1f);
            // Clearing the target leaves followMove with the fixed position set above.
            followMove.targetTransform = null;
            followMove.ChangeSpeed(Vector3.Distance(transform.position, followMove.secondFixedTargetPosition) / k_Move2JumpDuration);
        }
        else
        {
            m_Animator.SetFloat(MetaData.Y, -1f);
            followMove.targetTransform = m_PlayerObject.transform;
            followMove.ChangeSpeed(m_Speed);
        }
    }

    public void OnStartJump()
    {
        // Movement happens only between the jump start and stop hooks, so the boss travels only
        // while airborne.
        followMove.isFollow = true;
    }

    public void OnStopJump()
    {
        followMove.isFollow = false;
    }

    public override void OnFinishMove()
    {
        base.OnFinishMove();
        if (m_IsMoveForAttack1)
        {
            SetState(State.Attack, false);
        }
        else if (m_IsMoveForAttack2)
        {
            // A 50/50 random pick between the two rolling variants, which both start from
            // attack2StartPosition.
            if (Random.value > 0.5f)
            {
                SetState(State.Attack2, false);
            }
            else
            {
                SetState(State.Attack4, false);
            }
        }
        else if (m_IsMoveForAttack3)
        {
            SetState(State.Attack3, false);
        }
        else if (m_Player.isDead)
        {
            SetState(State.Idle, false);
        }
        else
        {
            // A chase move advances the pattern only after the last of its cycles. Move3Time needs
            // three finished moves.
            if(--m_MoveCount <= 0)
            {
                CheckNextPattern();
            }
        }
    }

    public void OnStartAttack1Move()
    {
        m_IsInMoveAttack1 = true;
    }

    public void OnStopAttack1Move()
    {
        m_IsInMoveAttack1 = false;
    }

    protected override bool CheckBombIdAndInvincible(HitInfo info)
    {
        // During the straight Attack1 slide this returns true without consulting the base check.
        if (m_IsInMoveAttack1)
        {
            return true;
        }
        return base.CheckBombIdAndInvincible(info);
    }

    public void OnStartAttack2HitMode()
    {
        m_RollingHitMode = true;
    }

    public void OnFollowAttack2FollowMove()
    {
        m_IsAttack2FollowMove = true;
    }

    public override void OnFinishAttack()
    {
        base.OnFinishAttack();
        CheckNextPattern();
    }

    protected override void StartAttack2()
    {
        base.StartAttack2();
        m_IsAttack2FollowMove = false; 
        // Captured once at the start, so the attack2MoveCurve values set later are applied
        // relative to where the boss stood.
        m_Attack2PositionDiff = transform.position - attack2StartPosition.position;
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Any contact with a living boss pushes the player back. Only during the rolling hit
        // window does contact also send a hit.
        if (coll.gameObject.CompareTag("Player"))
        {
            if (!IsDead())
            {
                m_Player.StartPullBack(transform.position);
            }
            if (m_RollingHitMode)
            {
                Player player = coll.gameObject.GetComponentInParent<Player>();
                if (player != null)
                {
                    player.OnHit(new HitInfo(1000, transform.position, Vector3.down, 2f));
                }
            }
        }
    }

    public void OnDrawGizmos()
    {
        if(m_RollingHitMode)
        {
            Gizmos.color = Color.red;
            CircleCollider2D circle = gameObject.GetComponent<CircleCollider2D>();
            // Shows the area of the rolling hit mode in the editor. It is drawn only while that
            // mode is on.
            Gizmos.DrawWireSphere(transform.position + new Vector3(circle.offset.x, circle.offset.y), circle.radius * 2);
        }
    }

    public void OnStopAttack1MoveCurve()
    {
        m_IsInMoveAttack1Curve = false;
    }

    public override void OnFinishAttack2()
    {
        base.OnFinishAttack2();
        CheckNextPattern();
    }

    public void OnStartThrowStickBomb()
    {
        m_IsInThrowingSitckBomb = true;
    }

    public void OnStopThrowStickBomb()
    {
        m_IsInThrowingSitckBomb = false;
    }

    public void OnStartAttack1MoveCurve()
    {
        // Makes the curve offset zero at this moment, so the switch from the straight slide to the
        // curve does not jump.
        m_Attack1PositionDiff = transform.position - attack1MoveCurve;
        m_IsInMoveAttack1Curve = true;
    }

    public void OnStopAttack2HitMode()
    {
        m_RollingHitMode = false;
    }

    protected override void StartAttack3()
    {
        base.StartAttack3();
        // Zero means the first throw does not wait a full interval.
        m_RemainThrowTime = 0;
    }

    public override void OnFinishAttack4()
    {
        base.OnFinishAttack2();
        CheckNextPattern();
    }

    protected override void StartAttack4()
    {
        base.StartAttack4();
        m_IsAttack2FollowMove = false;
        // Rolling Attack4 shares Attack2's follow flag and offset, so Update treats both states
        // the same way.
        m_Attack2PositionDiff = transform.position - attack2StartPosition.position;
    }
}
