/*
 * Runs a sprite character's state machine and hit feedback on top of BaseObject. SetState applies
 * Die, Solid and Provoke at once and reserves every other state, which LateUpdate applies through
 * SetStateImmediately unless m_InWaitingAnimatorChange is set. SetStateImmediately calls one Start
 * method per state, each firing an Animator trigger, then calls PostSetState. OnHit subtracts
 * damage, starts one of three tint coroutines that each schedule SetNormalColor with Invoke, and
 * goes to Die when health reaches zero. Init relies on the colors and position captured in Awake,
 * so Awake must have run first.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

//움직이는 오브젝트
public class MovingObject : BaseObject
{
    [Header("MovingObject Properties")]
    public float speed = 1;
  
    /// <summary>
    /// Must be assigned, and at least one SpriteRenderer must sit under it, since Awake reads
    /// element 0 of what it finds, inactive children included.
    /// </summary>
    public Transform bodyTransform;

    // 몸체 색상 변경을 위한 렌더러 들
    protected SpriteRenderer m_SpriteRenderer; // index는 0이다.
    protected SpriteRenderer[] m_BodySpriteRendererArray;
    /// <summary>
    /// Holds one original color per renderer, in the same order as m_BodySpriteRendererArray, so
    /// SetNormalColor can restore each renderer by index.
    /// </summary>
    protected Color[] m_BodySpriteColorArray;

    // 애니메이터
    protected  Animator m_Animator;

    // 시작 위치
    protected Vector3 m_OriginalPosition;

    // 현재 상태
    [SerializeField]
    protected State m_State;
    public State state
    {
        get { return m_State; }
    }
    /// <summary>
    /// Holds a pending state that LateUpdate applies; None means nothing is pending.
    /// </summary>
    protected State m_ReservedState = State.None;

    public enum State
    {
        Idle,
        Provoke,
        Move,
        Hit,
        Die,
        Solid,
        BeforeAttack,
        Attack,
        BeforeAttack2,
        AfterAttack,
        Attack2,
        AfterAttack2,
        Attack3,
        Attack4,
        /// <summary>
        /// None is the empty value for m_ReservedState and has no case in SetStateImmediately, so
        /// switching to it only runs PostSetState.
        /// </summary>
        None,
        BeforeIdle,
    }

    /// <summary>
    /// Runtime speed, reset from the speed field in Init and on every accepted hit.
    /// </summary>
    protected float m_Speed;

    private const float k_HitColorDelay = 0.2f;
    /// <summary>
    /// Shorter than k_HitColorDelay, so rapid continuous hits give shorter red flashes.
    /// </summary>
    private const float k_ContinousHitColorDelay = 0.12f;
    private const float k_PoisonHitColorDelay = 0.2f;

    //--- Text Balloon
    private Transform m_TextBalloonTransform;
    public Transform textBalloonTransform
    {
        get { return m_TextBalloonTransform; }
        set { m_TextBalloonTransform = value; }
    }
    /// <summary>
    /// Its alpha is overwritten for each renderer before use, so only its RGB stays fixed.
    /// </summary>
    private Color m_PoisonHitcolor = new Color(1, 0, 1);

    /// <summary>
    /// While true, LateUpdate leaves m_ReservedState pending; this class only reads it.
    /// </summary>
    protected bool m_InWaitingAnimatorChange = false;
    //-------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();

        m_Animator = GetComponent<Animator>();

        m_BodySpriteRendererArray = bodyTransform.GetComponentsInChildren<SpriteRenderer>(true);
        m_SpriteRenderer = m_BodySpriteRendererArray[0];

        m_BodySpriteColorArray = new Color[m_BodySpriteRendererArray.Length];

        for( int i = 0; i < m_BodySpriteRendererArray.Length; i++)
        {
            // Captured before any tint is applied, so restoring brings back each renderer's
            // authored color and alpha.
            m_BodySpriteColorArray[i] = m_BodySpriteRendererArray[i].color; 
        }

        // Saved once, so each Init can move the object back to where it started.
        m_OriginalPosition = transform.position;

        //애니메이션 객체 중에 textBalloonPosition를 가지고 있다면 해당 객체를 말풍선 생성 위치로 아니라면 자기 자신을 위치로 
        Transform textBalloonPosition = transform.Find("TextBalloonPosition");
        if(textBalloonPosition != null)
        {
            // transform.Find with a plain name only searches direct children.
            textBalloonTransform = textBalloonPosition;
        }else
        {
            textBalloonTransform = transform;
        }
    }

    public override void Init()
    {
        base.Init();

        // Colors are restored before Idle is forced, so a tint left from a previous use does not
        // carry over.
        SetNormalColor();
        SetInitAnimationState();
       
        transform.position = m_OriginalPosition;

        m_Speed = speed;

    }

    protected virtual void LateUpdate()
    {
        // Applies at most one reserved state per frame, after Update. If SetState(Move) and then
        // SetState(Attack) run in the same frame, only Attack's trigger fires.
        if (m_ReservedState != State.None && !m_InWaitingAnimatorChange)
        {
            SetStateImmediately(m_ReservedState);
        }
    }

    protected override void OnValidate()
    {
        base.OnValidate();
    }

    protected virtual void SetNormalColor()
    {
        for(int i = 0; i < m_BodySpriteRendererArray.Length; i++)
        {
            m_BodySpriteRendererArray[i].color = m_BodySpriteColorArray[i];
        }
    }

    protected virtual void SetHitColor()
    {
        for (int i = 0; i < m_BodySpriteRendererArray.Length; i++)
        {
            m_BodySpriteRendererArray[i].color = Color.red;
        }
    }

    protected virtual void SetContinousHitColor()
    {
        for (int i = 0; i < m_BodySpriteRendererArray.Length; i++)
        {
            m_BodySpriteRendererArray[i].color = Color.red;
        }
    }

    protected virtual void SetPoisonHitColor()
    {
        for (int i = 0; i < m_BodySpriteRendererArray.Length; i++)
        {
            // Renderers with this tag keep their current color during the poison tint.
            if (m_BodySpriteRendererArray[i].CompareTag("NoChangeColorSprite") == false)
            {
                // Copies each renderer's own alpha, so faded parts stay faded while turning
                // magenta.
                m_PoisonHitcolor.a = m_BodySpriteRendererArray[i].color.a;
                m_BodySpriteRendererArray[i].color = m_PoisonHitcolor;
            }
        }
    }

    protected virtual void SetHitColor(bool isContinuous, bool isPoison)
    {
        // Continuous takes priority over poison, so a hit with both flags gives the red continuous
        // blink.
        if (isContinuous)
        {
            StartCoroutine(BlinkContinousHitColor());
        }
        else if(isPoison)
        {
            StartCoroutine(PoisonHitColor());

        }else
        {
            StartCoroutine(BlinkHitColor());
        }
    }

    protected IEnumerator BlinkHitColor()
    {
        // Drops the pending restore from an earlier hit, so the new tint lasts its full delay. A
        // hit at 0 s restores at 0.2 s, but a second hit at 0.15 s pushes the restore to about
        // 0.35 s.
        CancelInvoke("SetNormalColor");

        // 지연 시간 처리를 보장하기 위해 여러번 deactive되는 상황을 처리
        yield return new WaitForEndOfFrame();

        SetHitColor();

        Invoke("SetNormalColor", k_HitColorDelay);
    }

    protected IEnumerator BlinkContinousHitColor()
    {
        // Same cancel-and-reschedule pattern as BlinkHitColor, with the shorter continuous delay.
        CancelInvoke("SetNormalColor");

        // 지연 시간 처리를 보장하기 위해 여러번 deactive되는 상황을 처리
        yield return new WaitForEndOfFrame();

        SetContinousHitColor();

        Invoke("SetNormalColor", k_ContinousHitColorDelay);
    }

    protected IEnumerator PoisonHitColor()
    {
        // Same cancel-and-reschedule pattern, ending in the poison tint.
        CancelInvoke("SetNormalColor");

        // 지연 시간 처리를 보장하기 위해 여러번 deactive되는 상황을 처리
        yield return new WaitForEndOfFrame();

        SetPoisonHitColor();

        Invoke("SetNormalColor", k_PoisonHitColorDelay);
    }

    //------------------------------ 상태 변경
    public virtual void SetState(State state, bool isForce = false)
    {
        // A state equal to the current or the reserved one is ignored unless isForce is set. Init
        // forces Idle, so its trigger fires again even when the object is already Idle.
        if (state == m_ReservedState || state == m_State)
        {
            if (isForce == false)
            {
                return;
            }
        }

        // These three skip the reservation and take effect during this call, which also clears any
        // reserved state.
        if (state == State.Die || state == State.Solid || state == State.Provoke)
        {
            SetStateImmediately(state);
        }
        else
        {
            m_ReservedState = state;
        }
    }

    protected void SetStateImmediately(State state)
    {
        // Cleared before the Start method runs, so a Start override that calls SetState can
        // reserve a follow-up state without it being wiped here.
        m_ReservedState = State.None;
        m_State = state;

        switch (m_State)
        {
            case State.BeforeIdle:
                {
                    StartBeforeIdle();
                    break;
                }
            case State.Idle:
                {
                    StartIdle();
                    break;
                }
            case State.Provoke:
                {
                    StartProvoke();
                    break;
                }
            case State.Move:
                {
                    StartMove();
                    break;
                }
            case State.Hit:
                {
                    StartHit();
                    break;
                }
            case State.Die:
                {
                    StartDie();
                    break;
                }
            case State.Solid:
                {
                    StartSolid();
                    break;
                }
            case State.BeforeAttack:
                {
                    StartBeforeAttack();
                    break;
                }
            case State.Attack:
                {
                    StartAttack();
                    break;
                }
            case State.AfterAttack:
                {
                    StartAfterAttack();
                    break;
                }

            case State.BeforeAttack2:
                {
                    StartBeforeAttack2();
                    break;
                }
            case State.Attack2:
                {
                    StartAttack2();
                    break;
                }
            case State.AfterAttack2:
                {
                    StartAfterAttack2();
                    break;
                }
            case State.Attack3:
                {
                    StartAttack3();
                    break;
                }
            case State.Attack4:
                {
                    StartAttack4();
                    break;
                }
        }

        // Runs after the trigger for every state, including ones without a case.
        PostSetState();
    }

    protected void CancelReservedState()
    {
        m_ReservedState = State.None;
    }

    protected virtual void PostSetState()
    {
    }

    protected virtual void SetInitAnimationState()
    {
        // Idle is not an immediate state, so even when forced it is only reserved and takes effect
        // in the next LateUpdate.
        SetState(State.Idle, true);
    }

    protected virtual void Update()
    {
    }

    protected virtual void StartHit()
    {
        m_Animator.SetTrigger(MetaData.Hit);
    }

    protected override void StartDie()
    {
        // Base death handling runs before the Die trigger is set.
        base.StartDie();

        m_Animator.SetTrigger(MetaData.DieState);
    }

    protected virtual void StartSolid()
    {
        m_Animator.SetTrigger(MetaData.Solid);
    }

    protected virtual void StartAttack()
    {
        m_Animator.SetTrigger(MetaData.Attack);
    }

    protected virtual void StartAttack2()
    {
        m_Animator.SetTrigger(MetaData.Attack2);
    }

    protected virtual void StartAttack3()
    {
        m_Animator.SetTrigger(MetaData.Attack3);
    }

    protected virtual void StartAttack4()
    {
        m_Animator.SetTrigger(MetaData.Attack4);
    }

    protected virtual void StartIdle()
    {
        m_Animator.SetTrigger(MetaData.Idle);
    }

    public virtual void StartProvoke()
    {
        m_Animator.SetTrigger(MetaData.Provoke);
    }

    protected virtual void StartMove()
    {
        m_Animator.SetTrigger(MetaData.Move);
    }

    protected virtual void StartBeforeIdle()
    {
        m_Animator.SetTrigger(MetaData.Beforeidle);
    }

    protected virtual void StartAfterAttack()
    {
        m_Animator.SetTrigger(MetaData.Afterattack);
    }

    protected virtual void StartAfterAttack2()
    {
        m_Animator.SetTrigger(MetaData.Afterattack2);
    }

    protected virtual void StartBeforeAttack()
    {
        m_Animator.SetTrigger(MetaData.Beforeattack);
    }

    protected virtual void StartBeforeAttack2()
    {
        m_Animator.SetTrigger(MetaData.Beforeattack2);
    }

    public virtual bool IsDead()
    {
        // Also reports dead when health is at or below zero but the Die state has not been entered
        // yet.
        if (m_State == State.Die || m_State == State.Solid || HealthValue <= 0 || m_ReservedState == State.Die)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Empty hooks for subclasses; nothing in this class calls them.
    /// </summary>
    public virtual void OnFinishHit() { }
    public virtual void OnFinishDie() { }
    public virtual void OnFinishSolid() { }
    public virtual void OnFinishIdle() { }
    public virtual void OnFinishProvoke() { }
    public virtual void OnFinishMove() { }
    public virtual void OnFinishBeforeAttack() { }
    public virtual void OnFinishAttack() { }
    public virtual void OnFinishAfterAttack() { }
    public virtual void OnFinishBeforeAttack2() { }
    public virtual void OnFinishAttack2() { }
    public virtual void OnFinishAfterAttack2() { }
    public virtual void OnFinishAttack3() { }
    public virtual void OnFinishAttack4() { }
    public virtual void StartPlay() { }
    public virtual void WakeUp() { }

    public virtual void SetHideColor()
    {
        for (int i = 0; i < m_BodySpriteRendererArray.Length; i++)
        {
            // Color.clear hides every body renderer. A SetNormalColor still pending from a hit
            // tint will make them visible again.
            m_BodySpriteRendererArray[i].color = Color.clear;
        }
    }

    public override bool OnHit(HitInfo info)
    {
        // The base class's IsHit decides whether the hit counts; a rejected hit changes nothing
        // here.
        if (IsHit(info) == false)
        {
            return false;
        }

        // The tint starts before damage is applied, so the killing blow also flashes.
        SetHitColor(info.IsContinuous, info.IsPoison);

        HealthValue -= info.Damage;

        // Health is clamped so overkill damage leaves HealthValue at 0, never negative.
        if (HealthValue < 0)
        {
            HealthValue = 0;
        }

        LastHitDirection = info.Direction;
        LastHitSpeed = info.speed;
        HitCount++;

        // Every accepted hit resets runtime speed to the configured value.
        m_Speed = speed;

        // With HealthValue 5 and Damage 8, health drops to -3, is clamped to 0, and this branch
        // hands off to SetDieStateByHpZero.
        if (HealthValue <= 0)
        {
            return SetDieStateByHpZero();
        }

        return true;
    }

    protected virtual bool SetDieStateByHpZero()
    {
        // Die is immediate, so StartDie runs inside this call. Because it is not forced, a repeat
        // call while already in Die does nothing but still returns true.
        SetState(State.Die, false);

        return true;
    }
}
