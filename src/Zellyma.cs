/*
 * Runs a boss enemy as a state machine built on EnemyObject. Init sets up the first attempt
 * differently from a retry. InitAttack picks a normal or damaged set of speed, storm timing and
 * projectile parameters. The usual flow is Provoke, then BeforeAttack, then Move. While in Move, a
 * countdown starts the Attack3 snow storm, and a harpoon hit on the flying, non-high-flying boss
 * leads through BeforeAttack2 into Attack2; both attacks return to BeforeAttack. Public On…
 * callbacks switch fly mode, fire icefall, circle projectiles and the storm, and harpoon hits are
 * the only ones accepted while flying.
 */
using UnityEngine;

public class Zellyma : EnemyObject
{
    /// <summary>
    /// This is the provoke duration for the first attempt. Init uses provokeDurationTimeRetry
    /// instead when retryCount is non-zero.
    /// </summary>
    public float provokeDurationTimeFirst = 7f;

    public float provokeDurationTimeRetry = 3f;

    /// <summary>
    /// Multiplies speed once m_DamageState is no longer Normal. For example, a speed of 2 becomes
    /// 3.
    /// </summary>
    public float damagedSpeedRate = 1.5f;

    [Header("Attack1 Ice Fall")]
    public int icefallFireRatePerMove = 2; // 이동하면서 n번째 발사체마다 icefall 생성

    [Header("Attack2 Circle Projectile")]
    public int circleProjectileLineCount = 2;
    public int circleProjectileLineCount_Damaged = 3;
    public int circleProjectileCount = 8;
    public float circleProjectileSpeed = 3f;            // 발사체 속도
    public float circleProjectileSpeed_Damaged = 4f;            // 발사체 속도
    public float circleProjectileInterval = 0.3f;        // 발사체 생성 간격

    [Header("Attack3 Snow Storm")]
    public float snowStormAttackInterval = 10f;   // 눈폭풍 공격 간격 (시간)
    public float snowStormAttackInterval_Damaged = 7f;   // 눈폭풍 공격 간격 (시간)
    /// <summary>
    /// Whenever BeforeAttack starts, the storm countdown is raised to at least this many seconds.
    /// </summary>
    public float snowStormAttackMinBuffer = 2f;

    public int snowStormDirectionCount = 6; // 방향 개수
    public int snowStormSpawnCount = 4; // 한방향 소환수
    public int snowStormSpawnCount_Damaged = 6; // 한방향 소환수
    public float snowStormBetweenDistance = 1.35f; // 다발생성 간격
    public float snowStormBetweenTime = 0.3f; // 다발생성 간격
    public float snowStormBetweenTime_Damaged = 0.2f; // 다발생성 간격

    // public components
    public ObjectPool objectPool;
    /// <summary>
    /// Enabled only in fly mode. The landColliderArray colliders are enabled only outside it, and
    /// OnChangeSortingOrder swaps the two.
    /// </summary>
    public Collider2D harpoonCollider;
    public Collider2D[] landColliderArray;
    public ZellymaSoundPlayer soundPlayer;

    public Transform icefallStartPosition;
    public GameObject icefallObject;

    public CircleProjectiles circleProjectiles;
    public Transform circleProjectileStartPosition;

    public DirectionXLinearSpawner linearSpawner;
    public Transform snowStormStartPosition;

    FollowMove m_FollowMove;

    /// <summary>
    /// Set when a provoke finishes. StartIdle then uses the damaged idle trigger instead of the
    /// base idle.
    /// </summary>
    bool m_DidProvoke = false;
    bool m_IsFlyMode = false;
    /// <summary>
    /// Set by OnIsHighFly and cleared on every state change in PostSetState. While it is set,
    /// harpoon hits cannot start Attack2.
    /// </summary>
    bool m_IsHighFlyMode = false;

    /// <summary>
    /// True only during OnHitByHarpoon's own OnHit call. It lets IsHit accept hits in fly mode and
    /// selects the continuous blink colour.
    /// </summary>
    bool m_IsHarpoonDamage = false;

    // public properties 
    public bool isFlyMode
    {
        get { return m_IsFlyMode; }
    }

    //------------------------------------------------------------------
    // Init
    //------------------------------------------------------------------
    public override void Init()
    {
        // Reset first, so a retried fight starts as if the boss was never provoked.
        m_DidProvoke = false;

        base.Init();

        m_ItemDropHeight = 1.5f;
        m_ItemDropSpeed = 7.0f;

        objectPool.Reset();

        // On the first attempt, the animator is evaluated once and frozen at speed 0 until
        // BeforeWakeUp restores it. On a retry, it runs at once and goes to Provoke with the
        // shorter duration.
        if (SceneSingleton<StageManager>.Instance.retryCount == 0)
        {
            m_Animator.Update(0);
            m_Animator.speed = 0;
            provokeDurationTime = provokeDurationTimeFirst;
        }
        else
        {
            m_Animator.speed = 1;
            CancelReservedState();
            SetState(State.Provoke, false);
            provokeDurationTime = provokeDurationTimeRetry;
        }

        m_FollowMove.targetTransform = m_PlayerObject.transform;

        // Stops the storm spawner and circle projectiles left over from a previous attempt.
        StopAllProjectiles();

        m_IsHarpoonDamage = false;

        InitAttack();
    }

    protected override void InitAttack()
    {
        base.InitAttack();

        // Counts toward the next icefall.
        m_MoveCountForIcefall = 0;

        // Normal and damaged states use separate parameter sets. The two sets share only the
        // projectile count and interval, the storm direction count and the spawn spacing.
        if (m_DamageState == DamageState.Normal)
        {
            m_Speed = speed;
            m_SnowStormAttackInterval = snowStormAttackInterval;
            linearSpawner.Init(snowStormStartPosition, snowStormDirectionCount, snowStormSpawnCount, snowStormBetweenDistance, snowStormBetweenTime);
            m_CircleprojectileLineCount = circleProjectileLineCount;
            circleProjectiles.Init(circleProjectileStartPosition, circleProjectileSpeed, circleProjectileCount, 0, circleProjectileInterval, 0, false);
        }
        else
        {
            m_Speed = speed * damagedSpeedRate;
            m_SnowStormAttackInterval = snowStormAttackInterval_Damaged;
            linearSpawner.Init(snowStormStartPosition, snowStormDirectionCount, snowStormSpawnCount_Damaged, snowStormBetweenDistance, snowStormBetweenTime_Damaged);
            m_CircleprojectileLineCount = circleProjectileLineCount_Damaged;
            circleProjectiles.Init(circleProjectileStartPosition, circleProjectileSpeed_Damaged, circleProjectileCount, 0, circleProjectileInterval, 0, false);
        }

        // Restarts the storm countdown from the full interval: 10 s normal or 7 s damaged with the
        // default values.
        m_RemainStormAttackTime = m_SnowStormAttackInterval;

        // FollowMove is re-initialised with the speed just chosen, and OnTargetArrivedEvent is its
        // arrival callback.
        m_FollowMove.Init(m_Speed, OnTargetArrivedEvent, 0.01f);
    }

    protected override void PostSetState()
    {
        base.PostSetState();

        // Every state change drops high-fly mode, so OnIsHighFly must set it again in any state
        // that needs it.
        m_IsHighFlyMode = false;
    }

    //------------------------------------------------------------------
    // Update
    //------------------------------------------------------------------
    protected override void Update()
    {
        base.Update();

        // The countdown runs only in Move. Once it goes below zero, Attack3 starts, and
        // OnFinishAttack3 refills the countdown.
        if (m_State == State.Move)
        {
            m_RemainStormAttackTime -= Time.deltaTime;

            if (m_RemainStormAttackTime < 0)
            {
                SetState(State.Attack3, false);
            }
        }
    }

    //------------------------------------------------------------------
    // Provoke
    //------------------------------------------------------------------
    public void OnPlayStageTitleSound()
    {
        SoundManager.Instance.PlaySteadyEffect(SceneSingleton<StageManager>.Instance.stageTitleClip);
    }

    public void OnFinishBeforeProvoke()
    {
        SceneSingleton<StageManager>.Instance.ShowGameStartNotice();
        SetState(State.Provoke, false);
    }

    /// <summary>
    /// Retries show the start notice automatically. On the first attempt, OnFinishBeforeProvoke
    /// shows it instead.
    /// </summary>
    public override bool autoShowStartNotice
    {
        get
        {
            if (SceneSingleton<StageManager>.Instance.retryCount == 0)
                return false;

            return true;
        }
    }

    protected override void StartBeforeAttack()
    {
        base.StartBeforeAttack();

        // 일정이상 남 있도록 
        m_RemainStormAttackTime = Mathf.Max(m_RemainStormAttackTime, snowStormAttackMinBuffer);
    }

    //------------------------------------------------------------------
    // WakeUp
    //------------------------------------------------------------------
    public override void WakeUp()
    {
        base.WakeUp();

        // On a retry, waking up goes straight to Provoke.
        if (SceneSingleton<StageManager>.Instance.retryCount != 0)
        {
            SetState(State.Provoke, false);
        }
    }

    //------------------------------------------------------------------
    // Die
    //------------------------------------------------------------------
    protected override void StartDie()
    {
        base.StartDie();

        // Stops both spawners so they do not keep firing after death.
        StopAllProjectiles();
        StartCoroutine(ChangeToSolid());
    }

    void StopAllProjectiles()
    {
        circleProjectiles.StopFire();
        linearSpawner.StopFire();
    }

    public override void StartProvoke()
    {
        // The boss stays invincible through the whole provoke; OnFinishProvoke clears it.
        invincible = true;

        StopAllProjectiles();

        // In the damaged state, the base provoke is skipped and the damaged trigger, damaged sound
        // and image change are used instead.
        if (m_DamageState == DamageState.Normal)
        {
            base.StartProvoke();

        }
        else
        {
            m_Animator.SetTrigger(MetaData.TriggerPrepareProvokeD);
            SoundManager.Instance.PlayEffect(damagedClip);
            ChangeDamagedImage(false);
        }
    }

    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();

        m_DidProvoke = true;
        invincible = false;

        // Going to BeforeAttack also raises the storm countdown to at least
        // snowStormAttackMinBuffer.
        SetState(State.BeforeAttack, false);
    }

    protected override void StartIdle()
    {
        if (!m_DidProvoke)
        {
            base.StartIdle();
        }
        else
        {
            m_Animator.SetTrigger(MetaData.TriggerPrepareIdleD);
        }
    }

    public override void BeforeWakeUp()
    {
        // Undoes the animator freeze set by Init on the first attempt.
        m_Animator.speed = 1;
    }

    public void OnChangeSortingOrder(int isFly)
    {
        // A value of 1 means flying and 0 means landing. Nothing changes if the mode is already
        // the same.
        if (m_IsFlyMode == (isFly == 1))
            return;

        m_IsFlyMode = (isFly == 1);
        harpoonCollider.enabled = m_IsFlyMode;

        for (int i = 0; i < landColliderArray.Length; i++)
            landColliderArray[i].enabled = !m_IsFlyMode;

        // Only renderers on one of the two named sorting layers are moved between them; other
        // renderers keep their layer.
        if (isFly == 0)
        {
            for (int i = 0; i < m_BodySpriteRendererArray.Length; i++)
            {
                if (m_BodySpriteRendererArray[i].sortingLayerName == "AboveExplosion")
                    m_BodySpriteRendererArray[i].sortingLayerName = "Object";
            }
        }
        else
        {
            for (int i = 0; i < m_BodySpriteRendererArray.Length; i++)
            {
                if (m_BodySpriteRendererArray[i].sortingLayerName == "Object")
                    m_BodySpriteRendererArray[i].sortingLayerName = "AboveExplosion";
            }
        }
    }

    // 날아다니는 오디 히트 체크 
    public override bool IsHit(HitInfo info)
    {
        // While flying, only hits passed through OnHitByHarpoon reach the base check.
        if (m_IsFlyMode)
        {
            if(m_IsHarpoonDamage == false)
                return false;
        }

        return base.IsHit(info);
    }

    protected override void SetHitColor(bool isContinuous, bool isPoison)
    {
        // Harpoon hits use the continuous blink, the same as continuous damage, and this takes
        // precedence over the poison colour.
        if (isContinuous || m_IsHarpoonDamage)
        {
            StartCoroutine(BlinkContinousHitColor());
        }
        else if (isPoison)
        {
            StartCoroutine(PoisonHitColor());
        }
        else
        {
            StartCoroutine(BlinkHitColor());
        }
    }

    /// <summary>
    /// The flags are changed only around this one OnHit call and then restored. After it, ordinary
    /// hits are rejected in fly mode again and m_ShowHitExplosion is back to true.
    /// </summary>
    public void OnHitByHarpoon(HitInfo info)
    {
        m_IsHarpoonDamage = true;
        m_ShowHitExplosion = false;

        OnHit(info);

        m_IsHarpoonDamage = false;
        m_ShowHitExplosion = true;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Touching the living boss calls StartPullBack on the player with the boss's position.
        if (coll.gameObject.CompareTag("Player") && !IsDead())
            m_Player.StartPullBack(transform.position);
    }

    //------------------------------------------------------------------
    // Move
    //------------------------------------------------------------------
    protected override void StartMove()
    {
        base.StartMove();

        // Following starts with Move; attacks and HitToHarpoon stop it.
        m_FollowMove.isFollow = true;
    }

    void OnTargetArrivedEvent(bool isPriorityTarget)
    {
        // The boss keeps following after each arrival only while alive and in Move, so it stays
        // put during attacks.
        if (IsDead() || m_State != State.Move)
            return;

        m_FollowMove.isFollow = true;
    }

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();

        // The boss moves only while the stage is playing and the player is alive. Otherwise it
        // re-enters Idle, which repeats this check when it finishes.
        if (SceneSingleton<StageManager>.Instance.isPlaying && !m_Player.IsDead())
            SetState(State.Move, false);
        else
            SetState(State.Idle, false);
    }

    public override void OnFinishBeforeAttack()
    {
        base.OnFinishBeforeAttack();

        SetState(State.Move, false);
    }

    //------------------------------------------------------------------
    // Attack_RepeatFire
    //------------------------------------------------------------------
    int m_MoveCountForIcefall = 0;

    public void OnFireIcefall()
    {
        // Only calls made during Move count.
        if (m_State == State.Move)
        {
            m_MoveCountForIcefall++;

            // With the default rate of 2, every second counted call takes one icefall from the
            // pool at icefallStartPosition.
            if (m_MoveCountForIcefall >= icefallFireRatePerMove)
            {
                objectPool.GetObjectForType(icefallObject.name, icefallStartPosition.position);
                m_MoveCountForIcefall = 0;
            }
        }
    }

    //------------------------------------------------------------------
    // Attack2 BeforeAttack2
    //------------------------------------------------------------------
    public void HitToHarpoon()
    {
        // A harpoon hit starts Attack2 only if the boss is vulnerable, alive, flying and not
        // high-flying.
        if (invincible || IsDead() || !m_IsFlyMode || m_IsHighFlyMode)
            return;

        SceneSingleton<CameraManager>.Instance.Shake(0.3f);
        // Following stops at once so the boss holds its place for the attack.
        m_FollowMove.isFollow = false;
        SetState(State.BeforeAttack2, false);
    }

    public override void OnFinishBeforeAttack2()
    {
        base.OnFinishBeforeAttack2();

        SetState(State.Attack2, false);
    }

    //------------------------------------------------------------------
    // Attack2 Attack2
    //------------------------------------------------------------------
    protected override void StartAttack2()
    {
        base.StartAttack2();

        m_FollowMove.isFollow = false;
    }

    /// <summary>
    /// Set by InitAttack: 2 lines normally and 3 when damaged, with the default values.
    /// </summary>
    int m_CircleprojectileLineCount;
    public void OnFireCircleProjectile()
    {
        // Fires the circle projectiles with the line count for the current damage state.
        circleProjectiles.Attack_MiddleInterval(m_CircleprojectileLineCount);
    }

    public override void OnFinishAttack2()
    {
        base.OnFinishAttack2();

        // After Attack2 the boss returns to BeforeAttack, which enforces the minimum storm buffer.
        SetState(State.BeforeAttack, false);
    }

    //------------------------------------------------------------------
    // Attack3
    //------------------------------------------------------------------
    protected override void StartAttack3()
    {
        base.StartAttack3();

        m_FollowMove.isFollow = false;
    }

    public void OnIsHighFly(int isHighFly)
    {
        // A value of 1 means high flight; the next state change clears it.
        m_IsHighFlyMode = (isHighFly == 1);
    }

    public void OnFireSnowStorm()
    {
        SceneSingleton<CameraManager>.Instance.Shake(0.5f, 0.4f, 0.017f, true);
        linearSpawner.StartFire();
    }

    /// <summary>
    /// The full storm interval for the current damage state, set by InitAttack.
    /// </summary>
    float m_SnowStormAttackInterval = 0;
    /// <summary>
    /// Seconds left until the next snow storm.
    /// </summary>
    float m_RemainStormAttackTime = 0;

    public override void OnFinishAttack3()
    {
        base.OnFinishAttack3();

        // The countdown is refilled after each storm.
        m_RemainStormAttackTime = m_SnowStormAttackInterval;

        SetState(State.BeforeAttack, false);
    }

    protected override void Awake()
    {
        base.Awake();

        // Cached in Awake because Init and InitAttack both use m_FollowMove.
        m_FollowMove = GetComponent<FollowMove>();
    }
}
