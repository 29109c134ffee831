/*
 * Drives a boss that steps through a list of actions: walking from centre x = 0 out to one side
 * and back, or playing one of two attack animations. Animation events call back into it to fire
 * thunder, inhale and spike effects. HitToGig freezes player input and starts a tap contest in
 * which screen taps build twitches toward a win, while an expiring timer builds escapes toward the
 * boss breaking free. Either ending restores controls and resumes the action list. The Damaged
 * state swaps in a shuffled list and larger thunder and tap counts.
 */
using System.Collections;
using UnityEngine;

public class Angero : EnemyObject
{
    public enum ActionPattern
    {
        MoveLeft,
        MoveRight,
        Attack1,
        Attack2
    }

    [Header("------------- Angero Inspector ----------------")]
    public AudioClip breathClip;
    public AudioClip gigSuccessCilp;
    public AudioClip gigHitClip;
    public AudioClip gigTwitchingClip;
    public AudioClip gigFireClip;
    public AudioClip gigMissClip;
    public AudioClip thunderStartClip;
    public AudioClip thunderStartLongClip;
    public AudioClip shakeClip;
    /// <summary>
    /// Distance from centre to each side's walk goal; Init also derives the walking speed from it.
    /// </summary>
    public float moveDistance;
    public AngeroThunderController thunderController;
    public PointEffector2D inhaleEffector;
    public SpikeController spikeController;
    public GigController gigController;
    public ActionPattern[] actionPattern;
    public ActionPattern[] actionPattern_Damaged;

    public float dieEventCameraShakeTime = 5f;

    public int moveThunderCount = 1;

    public int moveThunderCount_Damaged = 2;

    public int thunderCount = 5;

    public int thunderCount_Damaged = 7;

    public int spikeDamage = 2000;

    /// <summary>
    /// Taps needed for one twitch; an expiring tap timer also refills the tap count to this value.
    /// </summary>
    public int touchCountForGigTwitch = 5;

    public int touchCountForGigTwitch_Damaged = 6;

    /// <summary>
    /// Seconds allowed to finish one twitch's taps before an escape is counted; restarted after
    /// every twitch or escape.
    /// </summary>
    public float touchTime = 1.0f;

    public int twitchSuccessCount = 3;

    public int escapeSuccessCount = 3;

    public float fireProjectilesInterval = 0.1f;

    [SerializeField]
    private int m_PatternIndex;
    private ActionPattern[] m_ActionPattern;
    private ActionPattern m_CurrentAction;
    private int m_ThunderCount;
    private int m_MoveThunderCount;
    /// <summary>
    /// Target x for the current walk leg: minus or plus moveDistance on the way out, 0 on the way
    /// back.
    /// </summary>
    private float m_MoveXGoal;
    private bool m_IsMoveBack;
    /// <summary>
    /// While true, Update runs the tap timer instead of movement; m_IsGigMode keeps
    /// CheckNextPattern from starting actions during the contest.
    /// </summary>
    private bool m_IsGigTouchMode;
    private bool m_IsGigMode;

    private int m_TouchCount;
    private float m_TouchTime;
    private int m_TwitchCount;
    private int m_EscapeCount;
    private bool m_ArrivedMove;
    private int m_TouchCountForGigTwitch;

    /// <summary>
    /// Set by the OnPauseMove animation event to hold the walk still; PostSetState clears it on
    /// every state change.
    /// </summary>
    private bool m_IsPauseMove;
    private float m_MoveAnimationLength = 2.4f;
    /// <summary>
    /// Once WakeUp has run, OnFinishIdle no longer triggers the paralysis animation.
    /// </summary>
    private bool m_WasWakeUp;

    private const float k_DefulatPositionX = 0f;
    private const float k_ItemDropMinSpeed = 17f;
    private const float k_ItemDropMaxSpeed = 23f;
    private const float k_ItemDropHeightMinSpeed = 1f;
    private const float k_ItemDropHeightMaxSpeed = 3f;
    public override void Init()
    {
        base.Init();
        m_ItemDropHeight = 2f;
        m_ItemDropMaxAngle = 290f;
        m_ItemDropMinAngle = 250f;

        spikeController.OffSpike();
        thunderController.Init();
        gigController.Init();

        SceneSingleton<CameraManager>.Instance.SetDefaultOffSetY(2f);
        // Covers the distance in slightly less than the walk animation's length. For example, a
        // moveDistance of 6 gives 6 / 2.4 * 1.05 = 2.625 units per second, or about 2.29 seconds
        // per leg.
        m_Speed = (moveDistance / m_MoveAnimationLength) * 1.05f;
        m_IsGigTouchMode = false;
        m_IsGigMode = false;
        m_WasWakeUp = false;

        // On a retry, OnFinishIdle is called straight away, which triggers the paralysis
        // animation.
        if(SceneSingleton<StageManager>.Instance.retryCount > 0)
        {
            OnFinishIdle();
        }

        InitAttack();
    }

    protected override void InitAttack()
    {
        base.InitAttack();

        // The Damaged set reorders actionPattern_Damaged in place on every call; the normal list
        // keeps its order.
        if (m_DamageState == DamageState.Damaged)
        {
            m_ThunderCount = thunderCount_Damaged;
            m_MoveThunderCount = moveThunderCount_Damaged;

            Utils.Shuffle<ActionPattern>(actionPattern_Damaged);

            m_ActionPattern = actionPattern_Damaged;
            m_TouchCountForGigTwitch = touchCountForGigTwitch_Damaged;
        }
        else
        {
            m_ThunderCount = thunderCount;
            m_MoveThunderCount = moveThunderCount;
            m_ActionPattern = actionPattern;
            m_TouchCountForGigTwitch = touchCountForGigTwitch;
        }
    }

    #region EventAnimator
    public void OnPlayBreathSound()
    {
        SoundManager.Instance.PlayEffect(breathClip);
    }

    public override void OnFinishIdle()
    {
        if(m_WasWakeUp)
        {
            return;
        }

        base.OnFinishIdle();
        m_Animator.SetTrigger(MetaData.Paralysis); //paralysis
    }

    public override void WakeUp()
    {
        base.WakeUp();

        SetState(State.Provoke, false);
        m_WasWakeUp = true;
    }
    #endregion

    #region Attack

    protected override void StartAttack()
    {
        base.StartAttack();
        SoundManager.Instance.PlayEffect(attackClip);
    }

    public void StartThunder()
    {
        // Thunder is skipped while in Hit, which the tap contest assigns directly.
        if(m_State == State.Hit)
        {
            return;
        }

        thunderController.StartThunder(m_ThunderCount);
    }

    public void OnInhaleStart()
    {
        inhaleEffector.gameObject.SetActive(true);
    }

    public void OnInhaleEnd()
    {
        inhaleEffector.gameObject.SetActive(false);
    }

    public void OnStartSpike()
    {
        spikeController.OnSpike();
    }

    public override void OnFinishAttack()
    {
        // A dead boss does not advance the action list when an attack animation ends.
        if(IsDead())
        {
            return;
        }

        base.OnFinishAttack();
        CheckNextPattern();
    }
    #endregion

    #region Attack2
    protected override void StartAttack2()
    {
        base.StartAttack2();
        SoundManager.Instance.PlayEffect(attack2Clip);
    }

    public override void OnFinishAttack2()
    {
        if (IsDead())
        {
            return;
        }

        base.OnFinishAttack2();
        CheckNextPattern();
    }
    #endregion

    #region Move
    protected override void StartMove()
    {
        base.StartMove();

        // Cleared on each walk start, so a finish event before reaching the goal is ignored.
        m_ArrivedMove = false;
    }

    public void OnPauseMove(int pause)
    {
        // An event argument of 0 pauses the walk; any other value resumes it.
        m_IsPauseMove = pause == 0;
    }

    protected override void PostSetState()
    {
        base.PostSetState();
        m_IsPauseMove = false;
    }

    public override void OnFinishMove()
    {
        if(IsDead())
        {
            return;
        }

        // On the outbound leg the animation end is ignored until Update has reached the goal; on
        // the return leg it is accepted at once.
        if(!m_ArrivedMove && !m_IsMoveBack)
        {
            return;
        }

        base.OnFinishMove();
        if (m_IsMoveBack)
        {
            CheckNextPattern();
        }
        else
        {
            // Turns the outbound leg into a return leg to x = 0, facing the opposite way: a left
            // walk returns facing +1.
            m_MoveXGoal = 0f;
            m_IsMoveBack = true;
            SetState(State.Move, false);

            if(m_CurrentAction == ActionPattern.MoveLeft)
            {
                m_Animator.SetFloat(MetaData.X, 1f);
            }
            else
            {
                m_Animator.SetFloat(MetaData.X, -1f);
            }
        }
    }
    #endregion

    #region HIT
    public void OnSpikeDamage()
    {
        // The spike hit is dealt without the usual hit explosion; the flag is restored straight
        // after, so later hits show it again.
        m_ShowHitExplosion = false;
        OnHit(new HitInfo(spikeDamage, transform.position, Vector3.down, 0));
        OnBombHitShake();
        m_ShowHitExplosion = true;
    }


    private void StartHit2_Gig()
    {
        // hit => hit2_tagstart => hit2_gig
        m_State = State.Hit;
        m_IsGigMode = true;
        m_Animator.SetTrigger(MetaData.Hit2); //hit2_start
        gigController.StartFireSuccess();
    }        

    public void OnFinishHit2_Gig()
    {
        // Registers OnScreenTouch for screen taps, then enables touch mode so that Update begins
        // counting down the tap timer.
        SceneSingleton<StageManager>.Instance.StartScreenTouch(OnScreenTouch, true);
        StartHit3_Twitch();
        m_IsGigTouchMode = true;
    }

    private void StartHit3_Twitch()
    {
        m_Animator.SetTrigger(MetaData.Hit3);//hit3_twitch
        gigController.StartTwitch();
    }

    private void StartHit4_Escape()
    {
        m_Animator.SetTrigger(MetaData.Hit4);//hit4_escape
        gigController.StartEscape();
    }

    private void StartHit5_EscapeSuccess()
    {
        // Both endings leave touch mode, release screen input and stop the twitching loop before
        // their final animation; FinishGigMode runs when that animation ends.
        m_IsGigTouchMode = false;
        m_IsGigMode = false;
        SceneSingleton<StageManager>.Instance.EndScreenTouch();
        SoundManager.Instance.StopEffect3();
        SoundManager.Instance.StopEffect3Loop();
        m_Animator.SetTrigger(MetaData.Hit5); // hit5_escape_success
        gigController.StartEscapeSuccess();
    }

    public void OnFinishHit5_EscapeSuccess()
    {
        // hit => hit5_escape_success;
        FinishGigMode();
    }

    private void StartHit6_TwitchSuccess()
    {
        m_IsGigTouchMode = false;
        m_IsGigMode = false;
        SceneSingleton<StageManager>.Instance.EndScreenTouch();
        SoundManager.Instance.StopEffect3();
        SoundManager.Instance.StopEffect3Loop();
        m_Animator.SetTrigger(MetaData.Hit6); // hit5_twitch_success
        gigController.StartTwitchSuccess();
    }

    public void OnFinishHit5_TwichSuccess()
    {
        // hit => hit6_twitch_success
        FinishGigMode();
    }
    #endregion

    #region Gig
    void OnScreenTouch()
    {
        // Each tap takes one off m_TouchCount; at 0 a twitch is counted and the tap count and
        // timer restart. With 5 taps per twitch and a twitchSuccessCount of 3, fifteen taps win,
        // provided each group of five lands before the timer runs out.
        if(--m_TouchCount <= 0)
        {
            m_TouchTime = touchTime;
            m_TouchCount = m_TouchCountForGigTwitch;
            if(++m_TwitchCount >= twitchSuccessCount)
            {
                StartHit6_TwitchSuccess();
            }
            else
            {
                StartHit3_Twitch();
            }
        }
    }

    private void FinishGigMode()
    {
        SoundManager.Instance.StopEffect3();
        SoundManager.Instance.StopEffect3Loop();
        // The camera returns to the player before gigController is reset and the next action is
        // chosen.
        SceneSingleton<CameraManager>.Instance.ChangeTarget(EnemyObject.m_Player.transform, 0.5f);
        SceneSingleton<CameraManager>.Instance.ZoomOut_BulletTime();
        
        gigController.Reset();
        // m_IsGigMode must already be false here, or CheckNextPattern returns without choosing an
        // action; both success paths clear it first.
        CheckNextPattern();

        // Outside Playing, player, time-scale and joystick controls are left as they are.
        if (SceneSingleton<StageManager>.Instance.gameState != StageManager.GameState.Playing)
        {
            return;
        }

        SceneSingleton<TimeScaleManager>.Instance.interactable = true;
        if (!EnemyObject.m_Player.GetUserControllerInteractable())
        {
            EnemyObject.m_Player.SetUserControllerInteractable(true);
        }

        if (!SceneSingleton<StageManager>.Instance.floatingJoystick.interactable)
        {
            SceneSingleton<StageManager>.Instance.floatingJoystick.interactable = true;
        }

        SceneSingleton<StageManager>.Instance.floatingJoystick.SetActivePrimaryWeapon(true);
        SceneSingleton<StageManager>.Instance.floatingJoystick.SetActiveSecondaryWeapon(true);
    }
    #endregion

    #region Stage Control

    protected override bool CanChangeHitState()
    {
        // Only a walking boss can be moved into a hit state.
        if(m_State == State.Move)
        {
            return true;
        }

        return false;
    }

    public override void StartProvoke()
    {
        base.StartProvoke();
        thunderController.Reset();
        OnInhaleEnd();
        // Invincible for the whole provoke; OnFinishProvoke clears it.
        invincible = true;
    }

    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        invincible = false;
        OnInhaleEnd();

        // In the Damaged set, the shuffled list restarts at its first walk entry, or at 0 if there
        // is none, so the boss walks first after provoking. FinishGigMode then restores controls
        // and picks the next action.
        if(m_DamageState == DamageState.Damaged)
        {
            m_PatternIndex = 0;
            for(int i = 0; i < m_ActionPattern.Length; ++i)
            {
                if(m_ActionPattern[i] == ActionPattern.MoveLeft || m_ActionPattern[i] == ActionPattern.MoveRight)
                {
                    m_PatternIndex = i;
                    break;
                }
            }

            FinishGigMode();
        }
        else
        {
            m_PatternIndex = 0;
            FinishGigMode();
        }
    }

    protected override void Update()
    {
        base.Update();

        if(m_IsGigTouchMode)
        {
            // A dead player ends the contest as an escape at once; leaving touch mode stops this
            // from repeating.
            if(EnemyObject.m_Player.isDead)
            {
                StartHit5_EscapeSuccess();
            }
            else
            {
                // When the tap timer runs out, the taps in progress are discarded and an escape is
                // counted. With an escapeSuccessCount of 3, the third expiry frees the boss, and
                // earlier expiries play the escape struggle.
                m_TouchTime -= Time.deltaTime;
                if(m_TouchTime <= 0f)
                {
                    m_TouchTime = touchTime;
                    m_TouchCount = m_TouchCountForGigTwitch;

                    if(++m_EscapeCount >= escapeSuccessCount)
                    {
                        StartHit5_EscapeSuccess();
                    }
                    else
                    {
                        StartHit4_Escape();
                    }
                }
            }
        }
        else
        {
            if(m_State == State.Move && !m_IsPauseMove)
            {
                // Being within 0.01 of m_MoveXGoal counts as arrived; otherwise the boss steps
                // toward the goal at m_Speed per second. OnFinishMove reads the flag on the
                // outbound leg.
                m_ArrivedMove = Utils.IsArrived(m_MoveXGoal, transform.position.x, 0.01f);

                if(!m_ArrivedMove)
                {
                    transform.position = Utils.MoveTowardsX(transform.position, m_MoveXGoal, m_Speed * Time.deltaTime);
                }
            }
        }
    }

    private void CheckNextPattern()
    {
        if(IsDead() || m_IsGigMode)
        {
            return;
        }

        // Wraps to the start once the list has been used up, then reads the entry and advances the
        // index.
        if(m_PatternIndex >= m_ActionPattern.Length)
        {
            m_PatternIndex = 0;
        }

        m_CurrentAction = m_ActionPattern[m_PatternIndex++];
        switch (m_CurrentAction)
        {
            case ActionPattern.MoveLeft:
                m_MoveXGoal = -moveDistance;
                m_IsMoveBack = false;
                m_Animator.SetFloat(MetaData.X, -1f);
                SetState(State.Move, false);
                break;

            case ActionPattern.MoveRight:
                m_MoveXGoal = moveDistance;
                m_IsMoveBack = false;
                m_Animator.SetFloat(MetaData.X, 1f);
                SetState(State.Move, false);
                break;

            case ActionPattern.Attack1:
                // While the stage is not playing, an attack entry is passed over by moving
                // straight on to the next entry.
                if (SceneSingleton<StageManager>.Instance.isPlaying)
                {
                    SetState(State.Attack, true);
                }
                else
                {
                    CheckNextPattern();
                }
                break;

            case ActionPattern.Attack2:
                if (SceneSingleton<StageManager>.Instance.isPlaying)
                {
                    SetState(State.Attack2, true);
                }
                else
                {
                    CheckNextPattern();
                }
                break;
        }
    }
    #endregion

    #region EventAnimatorforTutorial
    public void OnMoveThunder()
    {
        // Strikes the first m_MoveThunderCount thunder spots, which OnMoveGround has just shuffled
        // and marked, so this event must follow that one.
        thunderController.StartMoveThunder(m_MoveThunderCount);
        SoundManager.Instance.PlayEffect(thunderStartClip);
    }

    public void OnMoveGround()
    {
        thunderController.StartMoveGround(m_MoveThunderCount);
    }

    public void OnPlayThunderSound()
    {
        SoundManager.Instance.PlayEffect(thunderStartLongClip);
    }
    #endregion

    #region GigController
    public void HitToGig()
    {
        // Outside Playing the contest is not started, and FinishGigMode restores state instead.
        if(SceneSingleton<StageManager>.Instance.gameState != StageManager.GameState.Playing)
        {
            FinishGigMode();
            return;
        }

        SoundManager.Instance.PlayEffect(gigHitClip);
        SoundManager.Instance.PlayEffect3Loop(gigTwitchingClip);
        // Snaps the boss to centre x, then refills the tap count and timer and zeroes both tallies
        // for a new contest.
        transform.position = new Vector3(k_DefulatPositionX, transform.position.y);

        m_TouchCount = m_TouchCountForGigTwitch;
        m_TouchTime = touchTime;
        m_TwitchCount = 0;
        m_EscapeCount = 0;

        thunderController.Reset();
        OnInhaleEnd();

        // Player input, time-scale control, the joystick and weapons are all switched off;
        // FinishGigMode turns them back on.
        EnemyObject.m_Player.SetUserControllerInteractable(false);
        SceneSingleton<TimeScaleManager>.Instance.interactable = false;

        SceneSingleton<StageManager>.Instance.floatingJoystick.interactable = false;
        SceneSingleton<WeaponManager>.Instance.StopWeapons();
        SceneSingleton<StageManager>.Instance.floatingJoystick.SetActivePrimaryWeapon(false);
        SceneSingleton<StageManager>.Instance.floatingJoystick.SetActiveSecondaryWeapon(false);

        StartHit2_Gig();

        // The camera follows the boss and zooms to 1.3 over 0.3 seconds.
        SceneSingleton<CameraManager>.Instance.ChangeTarget(transform, 0.3f, 0f);
        SceneSingleton<CameraManager>.Instance.Zoom(1.3f, 0.3f);
    }

    public void OnPlayGigSuccessSound()
    {
        SoundManager.Instance.PlayEffect(gigSuccessCilp);
    }
    #endregion

    protected override void StartDie()
    {
        base.StartDie();
        // Stops the spikes, thunder, inhale and gig effects so that none of them outlive the boss.
        spikeController.OffSpike();
        thunderController.Reset();
        OnInhaleEnd();
        gigController.Reset();
        StartCoroutine(ChangeToSolid());
    }

    protected override IEnumerator ChangeToSolid()
    { 
        // Eight seconds after death the body turns solid; four seconds later the optional shake
        // event plays for dieEventCameraShakeTime, then the stage-clear dialogue starts. With the
        // default of 5, that totals 17 seconds.
        yield return new WaitForSeconds(8f);
        SetState(State.Solid, false);
        yield return new WaitForSeconds(4f);

        if (Global.Instance.ShowEventScene())
        {
            SoundManager.Instance.PlayEffect(shakeClip);
            SceneSingleton<CameraManager>.Instance.Shake(dieEventCameraShakeTime, 0.33f, 0.017f, true);
            yield return new WaitForSeconds(dieEventCameraShakeTime);
        }

        StartStageClearDialogue();
    }

}
