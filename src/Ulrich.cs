/*
 * Boss enemy behaviour on top of EnemyObject: it chases the player with FollowMove and cycles
 * between a punch (Attack3), a timed stick-bomb volley (Attack2) and a laser (Attack) queued after
 * enough hits. Update adds to one timer during Move and Attack3; when it reaches the stick-bomb
 * interval Attack2 starts, otherwise a pending hit flag sends the boss toward a laser position.
 * FollowMove's arrival callback picks the next state, and each attack's finish handler returns to
 * Move. InitAttack picks speed and stick-bomb values by damage state. On death following stops and
 * a coroutine switches to the solid form, then starts the clear dialogue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ulrich : EnemyObject
{

    /// <summary>
    /// StartMove draws the chase arrival threshold from this range, so the punch (Attack3) begins
    /// at a varying distance from the player.
    /// </summary>
    [Header("Attack3 Punch Attack")]
    public float punchMinThreshold = 0.2f;
    public float punchMaxThreshold = 0.8f;

    [Header("Attack2 StickBomb Attack")]
	public float stickBombAttackInterval = 10f;
	public float stickBombAttackInterval_Damaged = 7f;
	public int stickBombFireCount = 1;
	public int stickBombFireCount_Damaged = 1;
	public float stickBombFireInterval = 0.2f;
	public float stickBombFireInterval_Damaged = 0.17f;
	public float stickbombMinDistanceRange = 7f;
	public float stickbombMaxDistanceRange = 13f;
	/// <summary>
	/// Probability that GetStickBombStartPosition negates the angle, putting the direction in the
	/// lower half circle (y ≤ 0).
	/// </summary>
	public float stickFowardDirectionRate = 0.75f;

    /// <summary>
    /// Accepted hits, counted in OnHit, needed before a laser approach is queued.
    /// </summary>
    [Header("Attack1 Laser Attack")]
	public int laserAttackPerHitCount = 2;

    [Header("Ulrich")]
    public AudioClip intro1Clip;
    public AudioClip intro2Clip;
    public AudioClip intro3Clip;
    public AudioClip damagedPorovke2Clip;
    public AudioClip move1Clip;
    public AudioClip move2Clip;
    public AudioClip pascalLandingClip;
    public AudioClip pascalTakeoffClip;
    [Header("Etc")]
    public float damagedSpeedRate = 1.5f;

    public StickBombController stickBombController;
    public Animator solidAnimator;

    private FollowMove m_FollowMove;

    /// <summary>
    /// Set when the hit count reaches laserAttackPerHitCount; while set, OnHit stops counting and
    /// the next timer check moves to the laser position.
    /// </summary>
    private bool m_IsHitLastTurn = false;
    private int m_Hitcount = 0;
    /// <summary>
    /// While true, arrival starts Attack instead of Attack3, and PostSetState leaves following on
    /// outside Move.
    /// </summary>
    private bool m_IsMovingForLaserAttack = false;
	/// <summary>
	/// While true, StartMove sets no target transform and arrival drops to Idle; cleared in
	/// OnFinishIdle.
	/// </summary>
	private bool m_IsMovingToCenter = false;
	
	private int m_StickBombFireCount;
	private float m_StickBombAttackInterval;
	private float m_StickBombFireInterval;
	private float m_StickBombFireElapsedTime;
    private bool m_IsInStickBombAttack;
	/// <summary>
	/// Shared by Move and Attack3 and reset only here in Init and when Attack2 starts, so time
	/// carries across punches and moves.
	/// </summary>
	private float m_ElapsedTimeForAttack12;

	/// <summary>
	/// Length of the direction vector; with ranges 7–13 the bomb target lands about 2.66–4.94 units
	/// away.
	/// </summary>
	private const float k_StickBombFirePositionRadius = 0.38f;

    public override void Init()
    {
        base.Init();
        
        // The intro path cancels reserved states and hides the HP and time bars until WakeUp shows
        // the HP bar.
        if (IsShowIntro())
        {
            CancelReservedState();
            m_Animator.SetTrigger("Intro1");
            SceneSingleton<StageManager>.Instance.hpBar.SetAlpha(0f);
            SceneSingleton<TimeScaleManager>.Instance.SetTimeBarAlpha(0f);
        }

		// Kept hidden until ChangeToSolid reveals it.
		solidAnimator.gameObject.SetActive(false);

		stickBombController.Init();
        m_IsInStickBombAttack = false;
		m_ElapsedTimeForAttack12 = 0f;
		m_IsHitLastTurn = false;
		m_IsMovingForLaserAttack = false;
		m_IsMovingToCenter = false;
        m_Hitcount = 0;

        // InitAttack runs after the target is set, since it reinitialises FollowMove.
        m_FollowMove.targetTransform = m_PlayerObject.transform;
        InitAttack();
    }

    public override void OnFinishStageStartDialogue()
    {
        if (IsShowIntro())
        {
            m_Animator.SetTrigger("Intro2");
        }
        else
        {
            OnFinishIntro2();
        }
    }

    public void OnFinishIntro2()
    {
        SceneSingleton<StageManager>.Instance.StartStageStart2Dialogue(null);
    }

    protected override void InitAttack()
    {
        base.InitAttack();

        if (m_DamageState == DamageState.Normal)
        {
            m_Speed = speed;
            m_StickBombAttackInterval = stickBombAttackInterval;
            m_StickBombFireCount = stickBombFireCount;
            m_StickBombFireInterval = stickBombFireInterval;

        }
        else
        {
            // For example speed 2 with rate 1.5 gives 3.
            m_Speed = speed * damagedSpeedRate;
            m_StickBombAttackInterval = stickBombAttackInterval_Damaged;
            m_StickBombFireCount = stickBombFireCount_Damaged;
            m_StickBombFireInterval = stickBombFireInterval_Damaged;
        }

        stickBombController.SetValues(1, 0f);
        // Registers OnTargetArrivedEvent as the arrival callback; StartMove replaces the 0.01
        // threshold per move.
        m_FollowMove.Init(m_Speed, OnTargetArrivedEvent, 0.01f);
    }

    /// <summary>
    /// Hit reactions apply only in Idle or Move, so attacks and provokes play out.
    /// </summary>
    protected override bool CanChangeHitState()
    {
        if (m_State == MovingObject.State.Idle || m_State == MovingObject.State.Move)
        {
            return true;
        }

        return false;
    }

	private void CheckAttack12Start()
	{
		// Example: with interval 10, Attack2 starts after 10 s of combined Move and Attack3 time;
		// the laser check runs only on frames where it does not.
		if (m_ElapsedTimeForAttack12 >= m_StickBombAttackInterval)
		{
			m_ElapsedTimeForAttack12 = 0f;
			SetState(State.Attack2);
		}
		else if (m_IsHitLastTurn)
		{
			MoveToLaserAttackPosition();
		}
	}

    protected override void Update()
    {
        base.Update();

		if (m_State == State.Attack3)
		{
			m_ElapsedTimeForAttack12 += Time.deltaTime;
			CheckAttack12Start();
		}
		else if (m_State == State.Move)
        {
            Utils.SetAnimatorMoveXYByDegree4Direction(m_Animator, m_FollowMove.targetDirectionAngle);

            // While heading to the center, the attack timer is frozen.
            if (m_IsMovingToCenter)
            {
                return;
            }

            if (m_Player.isDead)
            {
                MoveToCenter();
                return;
            }

			m_ElapsedTimeForAttack12 += Time.deltaTime;
			CheckAttack12Start();
		}
		else if (m_State == State.Attack2 && m_IsInStickBombAttack)
		{
			m_StickBombFireElapsedTime += Time.deltaTime;
			if (m_StickBombFireElapsedTime >= m_StickBombFireInterval)
			{
				// Subtracting keeps the overshoot: elapsed 0.25 with interval 0.2 leaves 0.05
				// toward the next volley.
				m_StickBombFireElapsedTime -= m_StickBombFireInterval;

				Vector3 forwardDir = GetStickBombStartPosition();
				// Each bomb shares the direction but draws its own distance.
				for (int i = 0; i < m_StickBombFireCount; i++)
				{
					stickBombController.StartStickBombs(transform.position, forwardDir, 
						transform.position + forwardDir * Random.Range(stickbombMinDistanceRange, stickbombMaxDistanceRange));
				}
			}
		}
	}

	private Vector3 GetStickBombStartPosition()
	{
		Vector2 pos = Vector2.zero;
		// Angle in [0, π] gives the upper half circle; with rate 0.75 three of four shots are
		// flipped below, e.g. π/2 gives (0, 0.38) and flipped (0, -0.38).
		float angle = Random.Range(0f, Mathf.PI);
		if (Random.value <= stickFowardDirectionRate)
			angle = -angle;

		pos.x = Mathf.Cos(angle) * k_StickBombFirePositionRadius;
		pos.y = Mathf.Sin(angle) * k_StickBombFirePositionRadius;

		// The Vector2 converts to a Vector3 with z 0.
		return pos;
	}

    public override bool OnHit(HitInfo info)
    {
        bool isHit = base.OnHit(info);

        // Counts only hits the base accepted while no laser is pending; with a count of 2 the
        // second hit sets the flag and resets the counter.
        if (isHit && !m_IsHitLastTurn)
        {
            m_Hitcount++;
            if (m_Hitcount >= laserAttackPerHitCount)
            {
                m_IsHitLastTurn = true;
                m_Hitcount = 0;
            }
        }

        return isHit;
    }

    public override void WakeUp()
    {
        base.WakeUp();
        SceneSingleton<StageManager>.Instance.hpBar.SetAlpha(1f);

        // Both branches provoke; the non-intro one also fixes the provoke duration at 3 seconds.
        if (IsShowIntro())
        {
            SetState(State.Provoke);
        }
        else
        {
            SetState(State.Provoke);
            provokeDurationTime = 3f;
        }
    }

    private bool IsShowIntro()
    {
        // The intro plays only with event scenes enabled and on the first attempt (retry count 0).
        if (Global.Instance.ShowEventScene() == false)        
            return false;

        if (SceneSingleton<StageManager>.Instance.retryCount == 0)        
            return true;
        
        return false;
    }


    protected override void StartDie()
    {
        base.StartDie();
        // Stops the chase so the dying body stays put.
        m_FollowMove.isFollow = false;
        StartCoroutine(ChangeToSolid());
    }

    protected override IEnumerator ChangeToSolid()
    {
        // Timeline: Solid after 8 s, solid animator shown frozen, unfrozen 4 s later, clear
        // dialogue 2.5 s after that, 14.5 s in all.
        yield return new WaitForSeconds(8f);

        SetState(State.Solid);

        if (Global.Instance.ShowEventScene())
        {
            solidAnimator.gameObject.SetActive(true);
            solidAnimator.enabled = false;
        }
        yield return new WaitForSeconds(4);

        if (Global.Instance.ShowEventScene())
        {
            solidAnimator.enabled = true;
        }

        yield return new WaitForSeconds(2.5f);

        SceneSingleton<StageManager>.Instance.StartStageClearDialogue(OnEnemyStageClearDialogueComplete);
    }

    void OnEnemyStageClearDialogueComplete()
    {
        // Stops the looping helper on the solid animator once the clear dialogue ends.
        solidAnimator.GetComponent<AnimationLoopUtil>().enabled = false;
    }

    protected override void StartSolid()
    {
        base.StartSolid();

        Vector3 worldPos = transform.position;
        // Mirrors the solid sprite's local x offset when the boss stands right of world x 0.
        if (worldPos.x > 0) {
            solidAnimator.transform.localPosition = new Vector3(-solidAnimator.transform.localPosition.x, 
                solidAnimator.transform.localPosition.y);
        }

        // Text balloons anchor to the solid form from here on.
        textBalloonTransform = solidAnimator.transform.Find("TextBalloonPosition");
    }

    #region Animation Events
    public void OnPlayIntro2Sound()
    {
        SoundManager.Instance.PlayEffect(intro2Clip);
    }

    public void OnPlayIntro3Sound()
    {
        SoundManager.Instance.PlayEffect(intro3Clip);
    }

    public void OnPlayDamagedProvoke2Sound()
    {
        SoundManager.Instance.PlayEffect(damagedPorovke2Clip);
    }
    #endregion

    public override void StartProvoke()
    {
        // Damage is blocked until OnFinishProvoke clears this.
        invincible = true;

        if (m_DamageState == DamageState.Normal)
        {
            if (IsShowIntro())
            {
                m_Animator.SetTrigger("Intro3");
                SoundManager.Instance.PlayEffect(intro1Clip);
            }
            else
            {
                m_Animator.SetTrigger("Provoke2");
                SoundManager.Instance.PlayEffect(damagedPorovke2Clip);
            }
        }
        else
        {
            m_Animator.SetTrigger("Intro3");
            SoundManager.Instance.PlayEffect(damagedClip);
        }
    }


    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();

        invincible = false;
        SetState(State.Move);
    }

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();

		// Resumes moving only while the stage plays and the player lives; otherwise it stays Idle.
		if (SceneSingleton<StageManager>.Instance.isPlaying && !m_Player.IsDead())
		{
			// Cleared before SetState so StartMove chases the player again.
			m_IsMovingToCenter = false;
			SetState(State.Move, true);
		}
    }

	/// <summary>
	/// Called by FollowMove on arrival; the priority flag is not used.
	/// </summary>
	private void OnTargetArrivedEvent(bool isPriorityTarget)
	{
		if (IsDead())
		{
			return;
		}

		// Checks run in order: center arrival, player death, then laser versus punch.
		if (m_IsMovingToCenter)
		{
			SetState(State.Idle);
		}
		else
		{
			if (m_Player.IsDead())
			{
				MoveToCenter();
			}
			else
			{
				if (m_IsMovingForLaserAttack)
				{
					SetState(State.Attack);
				}
				else
				{
					SetState(State.Attack3);
				}
			}
		}
	}

    private void MoveToCenter()
    {
        m_IsMovingToCenter = true;
        SetState(State.Move, true);
    }


    #region Animation Events
    public void OnPlayMoveSound(int type)
    {
        if (type == 1)
        {
            SoundManager.Instance.PlayEffect(move1Clip);
        }
        else
        {
            SoundManager.Instance.PlayEffect(move2Clip);
        }
    }
    #endregion

    protected override void StartMove()
    {
        // A dead boss never resumes moving.
        if (IsDead())
        {
            return;
        }
        // If the player is dead, the move is redirected once to the center; MoveToCenter re-enters
        // with the flag set.
        if (!m_IsMovingToCenter)
        {
            if (m_Player.isDead)
            {
                MoveToCenter();
                return;
            }
        }
        base.StartMove();

        // Laser and center moves use a tight threshold with no target transform; chasing follows
        // the player with a random threshold.
        if (m_IsMovingForLaserAttack || m_IsMovingToCenter)
        {
            m_FollowMove.ChangeThreshold(0.01f);
            m_FollowMove.targetTransform = null;
        }
        else
        {
            m_FollowMove.ChangeThreshold(Random.Range(punchMinThreshold, punchMaxThreshold));
            m_FollowMove.targetTransform = m_PlayerObject.transform;
        }

        m_FollowMove.isFollow = true;
    }

    protected override void StartHit()
    {
        base.StartHit();

        // Following stops so the hit reaction plays in place.
        m_FollowMove.isFollow = false;
    }

    protected override void PostSetState()
    {
        base.PostSetState();

        // Leaving Move disables following, except during a laser approach.
        if (m_State != MovingObject.State.Move && !m_IsMovingForLaserAttack)
        {
            m_FollowMove.isFollow = false;
        }
    }

    private void MoveToLaserAttackPosition()
    {
        // Clearing the flag lets OnHit count hits again.
        m_IsHitLastTurn = false;
        m_IsMovingForLaserAttack = true;
        SetState(MovingObject.State.Move, true);
    }

    #region Animation Events
    public void OnPlayLazerSound()
    {
        SoundManager.Instance.PlayEffect(afterAttackClip);
    }
    #endregion

    protected override void StartAttack()
    {
        base.StartAttack();

        // Both laser flags reset so the next arrival returns to punching.
        m_IsHitLastTurn = false;
        m_IsMovingForLaserAttack = false;

        SoundManager.Instance.PlayEffect(attackClip);
    }

    public override void OnFinishAttack()
    {
        // Skipped when dead so returning to Move cannot override the death sequence.
        if (IsDead())
        {
            return;
        }

        base.OnFinishAttack();

        SetState(State.Move);
    }

    #region Animation Events
	public void OnStickBombSwitch(int isStart)
	{
        // Event value 1 starts firing and any other value stops it; presetting elapsed time makes
        // the first volley fire on the next Update.
        m_IsInStickBombAttack = isStart == 1;
		m_StickBombFireElapsedTime = m_StickBombFireInterval;
    }

	public void OnPlayAttack2Sound()
    {
        SoundManager.Instance.PlayEffect(afterAttack2Clip);
    }
    #endregion

    protected override void StartAttack2()
    {
        base.StartAttack2();

        SoundManager.Instance.PlayEffect(attack2Clip);

        // The boss stands still while firing bombs.
        m_FollowMove.isFollow = false;
    }

    public override void OnFinishAttack2()
    {
        if (IsDead())
        {
            return;
        }

        base.OnFinishAttack2();

        SetState(State.Move);
    }

    protected override void StartAttack3()
    {
        base.StartAttack3();

        // The punch plays in place without following.
        m_FollowMove.isFollow = false;
    }

    #region Animation Events
    public void OnPlayAttack3Sound()
    {
        SoundManager.Instance.PlayEffect(attack3Clip);
    }
    #endregion

    public override void OnFinishAttack3()
    {
        if (IsDead())
        {
            return;
        }
        base.OnFinishAttack3();

        SetState(State.Move);
    }

    protected override void Awake()
    {
        base.Awake();

        // Cached here because Init and InitAttack use it.
        m_FollowMove = GetComponent<FollowMove>();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Contact pushes the player back only while the boss is alive.
        if (coll.gameObject.CompareTag("Player") && !IsDead())
        {
            m_Player.StartPullBack(transform.position);
        }
    }

}
