/*
 * Runs a boss enemy that steps through attackOrderArray, plus a tongue attack that starts when the
 * notice trigger reports something while the boss is Idle. The finish callbacks for provoke,
 * attack, Attack2 success and fail, Attack3 and idle each call ProgressPattern, so the cycle
 * advances only as each state reports its end. Init resets the cycle, the spawners and the
 * triggers, and InitAttack derives the attack parameters, raising them when m_DamageState is
 * Damaged. The tongue aims after m_TongueAimTime, and a catch through the attach trigger sends a
 * heavy hit to the caught object.
 */
using UnityEngine;
using System.Collections;

public class Toadie : EnemyObject
{
    public Transform tongueTransform;
    public GameObject backPoisonSmokeGroup;
    public LittleToadieSpawner littleToadieSpawner;
    public PoisonSpawner poisonSpawner;

    //アイテムドロップの設定
    private const float k_PlayerDieDirectionOilSpeed = 7.0f;
    /// <summary>
    /// These four ranges feed the random values in SetItemDropMotion.
    /// </summary>
    private const float k_ItemDropMinSpeed = 6.0f;
    private const float k_ItemDropMaxSpeed = 15.0f;
    private const float k_ItemDropHeightMinSpeed = 1.0f;
    private const float k_ItemDropHeightMaxSpeed = 3.0f;

    //攻撃タイプ
    public MovingObject.State[] attackOrderArray = new MovingObject.State[]
        { MovingObject.State.Attack, MovingObject.State.Attack, MovingObject.State.Idle, MovingObject.State.Idle, MovingObject.State.Idle, MovingObject.State.Attack3, MovingObject.State.Idle, MovingObject.State.Idle, MovingObject.State.Idle };

    // 舌攻撃
    public float tongueAimTime = 0.62f;
    /// <summary>
    /// Cap for the damaged aim time: 0.62 + 0.1 = 0.72 stays below 1.0.
    /// </summary>
    private const float k_MaxTongueAimTime = 1.0f;

    //小トーディ攻撃
    public int maxLittleToadieCount = 4;
    public float littleToadieSpeed = 1.4f;
    /// <summary>
    /// Cap for the damaged speed: 1.4 × 1.2 = 1.68 stays below 4.0.
    /// </summary>
    private const float k_MaxLittleToadieSpeed = 4.0f;

    //ポイズンスポナー
    public int poisonEggCount = 8;
    public float poisonEggFlyTime = 1.2f;
    public float poisonEggSpreadTime = 3.4f;
    public float poisonBoundReduce = 0.3f;
    /// <summary>
    /// Floor for the damaged fly time: 1.2 − 0.1 = 1.1.
    /// </summary>
    private const float k_MinPoisonEggFlyTime = 0.0f;

    //延長パターンの追加値
    public int damagedPoisonEggIncreaseCount = 1;
    public float damagedPoisonEggDecreaseFlyTime = 0.1f;
    public float damagedPoisonEggIncreaseSpreadTime = 0.1f;
    public float damagedLittleToadieSpeedRate = 1.2f;
    public int damagedLittleToadieIncreaseCount = 1;
    public float damagedTongueAimIncreaseTime = 0.1f;

    /// <summary>
    /// Both values are passed to the notice trigger in Init.
    /// </summary>
    public float attackNoticeTime = 0.5f;
    public float attackNoticeRate = 1.0f;

    protected NoticeTrigger m_NoticeTrigger;
    protected AttachTrigger m_AttachTrigger;
    protected MovingObject m_AttachedObject;
    /// <summary>
    /// Set by OnNoticeTriggerEvent and read later by SetTongueAngle.
    /// </summary>
    protected Transform m_TriggerObjectTransform;

    protected float m_TongueAimTime;
    /// <summary>
    /// Captured at aim time; reused for the hit direction and the gizmo.
    /// </summary>
    protected Vector3 m_TongueTargetPosition;
    /// <summary>
    /// Cleared in Init and StartAttack2, set on a catch, and chooses the Attack2 ending trigger.
    /// </summary>
    protected bool m_IsTargetAttached;
    /// <summary>
    /// Index of the next entry in attackOrderArray; it wraps to 0.
    /// </summary>
    protected int m_AttackOrder;

    protected override void Awake()
    {
        base.Awake();

        m_NoticeTrigger = GetComponentInChildren<NoticeTrigger>();

        // GetComponentInChildren skips inactive objects by default, so the hidden tongue is
        // enabled just long enough to find its AttachTrigger.
        tongueTransform.gameObject.SetActive(true);
        m_AttachTrigger = GetComponentInChildren<AttachTrigger>();
        tongueTransform.gameObject.SetActive(false);

        // Runs once at Awake: at y = 2.5 every renderer's order drops by 250, so lower toadies
        // draw in front; later movement does not re-sort them.
        var renderers = bodyTransform.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var renderer in renderers)
        {
            //自身のy値に合わせてソート順序調整
            renderer.sortingOrder = (int)(transform.position.y * -100) + renderer.sortingOrder;
        }
    }

    public override void WakeUp()
    {
        base.WakeUp();
        // StartProvoke makes the boss invincible until OnFinishProvoke clears it and starts the
        // pattern.
        SetState(State.Provoke, false);
    }
    
    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        invincible = false;
        ProgressPattern();
    }

    protected override bool CanChangeHitState()
    {
        // Only Idle can be interrupted by a hit state, so attacks play through.
        if (m_State == State.Idle) return true;
        return false;
    }

    public override void Init()
    {
        base.Init();

        // Items drop at angles between 240 and 300 degrees.
        m_ItemDropHeight = 1.0f;
        m_ItemDropMaxAngle = 300.0f;
        m_ItemDropMinAngle = 240.0f;

        // The little toadie spawner is optional, but poisonSpawner is used without a null check.
        if (littleToadieSpawner != null)
        {
            littleToadieSpawner.Init();
        }

        // This runs before InitAttack's SetValues, so the bounds shrink uses the value stored
        // earlier.
        poisonSpawner.Init(m_PlayerObject.transform);

        backPoisonSmokeGroup.SetActive(true);

        m_IsTargetAttached = false;

        m_AttackOrder = 0;

        InitAttack();

        m_NoticeTrigger.Init(OnNoticeTriggerEvent, false, attackNoticeTime, attackNoticeRate);
        m_AttachTrigger.Init(OnAttachTriggerEvent, false);
    }

    protected virtual void ProgressPattern()
    {
        // Death stops the chain, since each finish callback comes back here.
        if (IsDead()) return;

        invincible = false;

        // With the default array the order is Attack, Attack, three Idle, Attack3, three Idle,
        // then it wraps to the first entry.
        var attackType = attackOrderArray[m_AttackOrder];
        m_AttackOrder++;
        if (m_AttackOrder >= attackOrderArray.Length)
        {
            m_AttackOrder = 0;
        }

        // Attack3 needs a spawner that can start little toadies; otherwise the recursive call
        // moves straight on to the next entry.
        if(attackType == State.Attack3)
        {
            if (littleToadieSpawner != null && littleToadieSpawner.CanStartLittleToadies())
            {
                SetState(attackType, true);
            }
            else
            {
                ProgressPattern();
            }
        }
        else
        {
            SetState(attackType, true);
        }
    }

    public void OnShotShake()
    {
        SceneSingleton<CameraManager>.Instance.Shake(0.2f, 0.3f, 0.017f);
    }

    public override void OnFinishAttack()
    {
        base.OnFinishAttack();
        ProgressPattern();
    }

    protected override void StartDie()
    {
        base.StartDie();

        if (littleToadieSpawner != null)
        {
            // Death clears spawned little toadies and hides the back smoke.
            littleToadieSpawner.KillAllLittleToadies();
        }

        backPoisonSmokeGroup.SetActive(false);

        StartCoroutine(ChangeToSolid());
    }

    public void OnPlayAttack2Sound()
    {
        SoundManager.Instance.PlayEffect(attack2Clip);
    }        

    public void OnPlayAttack3Sound()
    {
        SoundManager.Instance.PlayEffect(attack3Clip);
    }

    protected IEnumerator HideAttachedObject()
    {
        yield return new WaitForSeconds(0.05f);
        // The short wait delays hiding the caught object.
        m_AttachedObject.SetHideColor();
    }

    public override void OnFinishAttack2()
    {
        base.OnFinishAttack2();

        // A catch fires Attack2fail and plays afterAttack2Clip, hiding a caught object whose HP is
        // 0 or less; a miss fires Attack2success.
        if (m_IsTargetAttached)
        {
            if (m_AttachedObject.currentHp <= 0)
            {
                StartCoroutine(HideAttachedObject());
            }
            m_Animator.SetTrigger(MetaData.Attack2fail);
            SoundManager.Instance.PlayEffect(afterAttack2Clip);
        }
        else
        {
            m_Animator.SetTrigger(MetaData.Attack2success);
        }
    }

    protected void OnCollisionEnter2D(Collision2D coll)
    {
        // While the boss lives, touching the Player pulls the player back from the boss's
        // position.
        if (coll.gameObject.tag == "Player")
        {
            if (!IsDead())
            {
                m_Player.StartPullBack(transform.position);
            }
        }
    }

    public void OnFinishAttack2Success()
    {
        // Both Attack2 endings resume the pattern.
        ProgressPattern();
    }

    protected void OnCollisionStay2D(Collision2D coll)
    {
        // Repeats the pull-back for every contact stay the physics engine reports.
        OnCollisionEnter2D(coll);
    }

    public void OnStartPoisonEggs()
    {
        // Every egg of the round is scheduled here at once.
        poisonSpawner.StartPoisonEggs();
        SoundManager.Instance.PlayEffect(attackClip);
    }

    public void OnStartLittleToadies()
    {
        if (littleToadieSpawner != null)
        {
            littleToadieSpawner.StartLittleToadies();
        }
    }

    protected override void StartAttack2()
    {
        base.StartAttack2();

        m_IsTargetAttached = false;

        // Aiming happens after the delay, e.g. 0.62 s, or 0.72 s when damaged, and it targets
        // wherever the noticed object is by then.
        Invoke("SetTongueAngle", m_TongueAimTime);
    }

    public void OnFinishAttack2Fail()
    {
        ProgressPattern();
    }

    protected override void SetItemDropMotion()
    {
        base.SetItemDropMotion();

        // Speed is random from 6 to 15 and height speed from 1 to 3.
        m_ItemDropMotionInfo.SetMotion(m_ItemDropHeight, Random.Range(k_ItemDropMinSpeed, k_ItemDropMaxSpeed), Random.Range(k_ItemDropHeightMinSpeed, k_ItemDropHeightMaxSpeed), m_ItemDropMinAngle, m_ItemDropMaxAngle);
    }

    public void OnAttackLongShake()
    {
        SceneSingleton<CameraManager>.Instance.Shake(1.5f, EnemyObject.k_DieDropItemInterval, 0.017f);
    }
    
    public override void OnFinishIdle()
    {
        base.OnFinishIdle();

        // When the stage stops playing, Idle ends without a next state, so the pattern halts.
        if (!SceneSingleton<StageManager>.Instance.isPlaying) return;

        ProgressPattern();
    }

    public void SetTongueAngle()
    {
        m_TongueTargetPosition = m_TriggerObjectTransform.position;
        // Vector3.Angle is unsigned (0 to 180): a target straight below gives 90 and a rotation of
        // 0, a target to the right gives 90 degrees, and one to the left gives −90. Targets above
        // and below at the same offset aim alike.
        float angle = Vector3.Angle(Vector3.right, m_TongueTargetPosition - tongueTransform.position);
        tongueTransform.rotation = Quaternion.AngleAxis(90.0f - angle, Vector3.forward);
    }

    protected void OnAttachTriggerEvent(GameObject targetObject)
    {
        // Catches are ignored while dead or provoking.
        if (IsDead() || m_State == State.Provoke) return;

        m_IsTargetAttached = true;
        m_AttachedObject = targetObject.GetComponent<MovingObject>();
        Vector3 dir = (m_TongueTargetPosition - tongueTransform.position).normalized;
        // Sends 1000 damage from the tongue toward the aim point.
        m_AttachedObject.OnHit(new HitInfo(1000, tongueTransform.position, dir, k_PlayerDieDirectionOilSpeed));
    }

    protected void OnDrawGizmosSelected()
    {
        // The sphere marks the tongue's aim point only during Attack2.
        if (m_State == State.Attack2)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(m_TongueTargetPosition, k_DieDropItemInterval);
        }
    }

    protected void OnNoticeTriggerEvent(GameObject targetObject)
    {
        if (IsDead() || m_State == State.Provoke) return;

        m_TriggerObjectTransform = targetObject.transform;
        // Records what was noticed for SetTongueAngle, then switches to Attack2.
        SetState(State.Attack2, false);
    }

    protected override void PostSetState()
    {
        base.PostSetState();

        // Noticing is enabled only in Idle, so the tongue cannot start during other states.
        m_NoticeTrigger.canNotice = (m_State == State.Idle ? true : false);
    }

    public override void OnFinishAttack3()
    {
        base.OnFinishAttack3();
        ProgressPattern();
    }

    protected override void InitAttack()
    {
        base.InitAttack();

        // In the Damaged state the speed goes from 1.4 to 1.68, capped at 4.0, and the count from
        // 4 to 5.
        var littleToadieSpeed = Mathf.Min(k_MaxLittleToadieSpeed, this.littleToadieSpeed * (m_DamageState != DamageState.Damaged ? 1.0f : damagedLittleToadieSpeedRate));
        var maxLittleToadieCount = this.maxLittleToadieCount + (m_DamageState != DamageState.Damaged ? 0 : damagedLittleToadieIncreaseCount);
        if (littleToadieSpawner != null)
        {
            littleToadieSpawner.SetValues(maxLittleToadieCount, littleToadieSpeed);
        }

        // In the Damaged state there are 9 eggs instead of 8, the fly time drops to 1.1 with a
        // floor of 0, and the spread time rises to 3.5.
        var totalPoisonEggCount = poisonEggCount + (m_DamageState != DamageState.Damaged ? 0 : damagedPoisonEggIncreaseCount);
        var poisonEggFlyTime = Mathf.Max(k_MinPoisonEggFlyTime, this.poisonEggFlyTime - (m_DamageState != DamageState.Damaged ? 0.0f : damagedPoisonEggDecreaseFlyTime));
        var spreadTime = this.poisonEggSpreadTime + (m_DamageState != DamageState.Damaged ? 0.0f : damagedPoisonEggIncreaseSpreadTime);
        poisonSpawner.SetValues(totalPoisonEggCount, poisonEggFlyTime, spreadTime, poisonBoundReduce);

        // The aim time goes from 0.62 to 0.72 in the Damaged state, capped at 1.0.
        m_TongueAimTime = Mathf.Min(k_MaxTongueAimTime, tongueAimTime + (m_DamageState != DamageState.Damaged ? 0.0f : damagedTongueAimIncreaseTime));
    }

    public override void StartProvoke()
    {
        base.StartProvoke();
        invincible = true;
    }
}
