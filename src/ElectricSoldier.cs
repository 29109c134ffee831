/*
 * Drives a pooled melee enemy through a timed cycle: Move toward the player, Attack on arrival or
 * notice, a delayed AfterAttack, Idle, then a delayed return to Move. Awake caches the child
 * NoticeTrigger and the FollowMove, Rigidbody2D and Collider2D components, and Init must run
 * before StartPlay because it randomizes the timers and wires the trigger callbacks. Update counts
 * time spent moving and picks which axis FollowMove favours from the soldier's height against the
 * target. Delayed transitions use Invoke with method names, so StartAttack and StartDie cancel
 * pending calls by those same strings. Touching the player with the EventTrigger electrifies them
 * first and hits them if they are already electrified.
 */
using UnityEngine;
using System.Collections;

public class ElectricSoldier : EnemyObject 
{
	/// <summary>
	/// Tint handed to the player's StartElec while the shock lasts.
	/// </summary>
	private static readonly Color m_ElecColor = new Color(0.05f, 0.9f, 1.0f);
	[Header("Electric Soldier")]
	public float attackDelay = 1.0f;
	public float electricShockTime = 1.7f;
	public float idleTime = 2.0f;
	/// <summary>
	/// Full width of the random window centred on idleTime that InitAttack draws the idle-to-move
	/// delay from.
	/// </summary>
	public float idleTimeInterval = 2.0f;
	/// <summary>
	/// Bounds of the random time InitAttack picks for how long a Move lasts before Update switches
	/// to Idle.
	/// </summary>
	public float minMoveTime = 3.0f;
	public float maxMoveTime = 10.0f;
	public float noticeTime = 0.5f;
	public float noticeRate = 1.0f;
	public EventTrigger eventTrigger;
	
	protected NoticeTrigger m_NoticeTrigger;
	protected FollowMove m_FollowMove;
	protected Rigidbody2D m_Rigidbody;
	protected Collider2D m_Collider;
	protected Collider2D m_PlayerCollider;
	protected float m_AttackDelay;
	protected float m_MoveToIdleTime;
	protected float m_IdleToMoveTime;
	protected float m_MoveTime;
	/// <summary>
	/// Set only while touching an Obstacle with the target direction pointing upward, and cleared
	/// on leaving any Obstacle; Update reads it to prefer sideways movement.
	/// </summary>
	protected bool m_IsCollideUpperObstacle;

	protected const float k_SpeedRandomRange = 0.3f;
	protected const float k_MinAttackDelay = 0.2f;
	protected const float k_ArrivedThreshold = 0.2f;
	protected const float k_MaxSpeed = 1.5f;
	protected const float k_MinIdleTime = 1.0f;

	/// <summary>
	/// FollowMove calls this when the soldier is within k_ArrivedThreshold of the player, so
	/// reaching the player starts an attack unless the player is already dead.
	/// </summary>
	protected virtual void OnTargetArrivedEvent(bool isPriorityTarget)
	{
		if (IsDead())
		{
			return;
		}
		if (m_Player.IsDead())
		{
			SetState(State.Idle, false);
		}
		else
		{
			SetState(State.Attack, false);
		}
	}

	protected virtual void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.CompareTag("Player"))
		{
			// Pushes the player one unit up from where they stand, and the coroutine stops the two
			// colliders touching for the player's pull-back time.
			m_Player.StartPullBack(m_Player.transform.position + Vector3.up);
			StartCoroutine(IgnoreCollisionTemporaryWithPlayer());
		}
		else if (coll.gameObject.CompareTag("Obstacle") && Mathf.Sin(m_FollowMove.targetDirectionAngle * Mathf.Deg2Rad) > 0.0f)
		{
			// A positive sine means the target direction has an upward part, e.g. 90° gives 1 and
			// 270° gives -1, so only a wall met while heading up counts.
			m_IsCollideUpperObstacle = true;
		}
	}

	public override void Init()
	{
		base.Init();

		m_ItemDropHeight = 0.3f;
		m_ItemDropSpeed = 3.5f;
		m_DamagedItemDropMaxHp = 0;
		// Ties the normal item drop limit to the hp at Init time, while the damaged drop limit is
		// zero.
		m_NormalItemDropMaxHp = (int)hp;

		if (m_PlayerObject != null)
		{
			m_PlayerCollider = m_PlayerObject.GetComponent<Collider2D>();
		}

		// InitAttack must come before FollowMove.Init because it sets the m_Speed passed in.
		InitAttack();
		eventTrigger.Init(OnTargetHitTriggerEvent);
		m_NoticeTrigger.Init(OnNoticeTriggerEvent, true, noticeTime, noticeRate);
		m_FollowMove.Init(m_Speed, OnTargetArrivedEvent, k_ArrivedThreshold);
		m_FollowMove.targetTransform = m_PlayerObject.transform;
		// StartDie turns simulation off, so a reused pooled soldier needs it back on here.
		m_Rigidbody.simulated = true;
		m_IsCollideUpperObstacle = false;
		IgnoreColliderWithPlayer(false);
	}

	protected virtual void SetMoveState()
	{
		if (m_Player.IsDead())
		{
			StartIdle();
		}
		else
		{
			SetState(State.Move, false);
		}
	}

	protected override void InitAttack()
	{
		base.InitAttack();

		// With the defaults, idleTime 2 and idleTimeInterval 2 give a delay drawn from 1 to 3
		// seconds, and Mathf.Max keeps it at 1 or more.
		m_MoveToIdleTime = Random.Range(minMoveTime, maxMoveTime);
		m_IdleToMoveTime = Mathf.Max(k_MinIdleTime, Random.Range(idleTime - idleTimeInterval * 0.5f, 
		                                                         idleTime + idleTimeInterval * 0.5f));
		// An attackDelay of 0.1 becomes 0.2, so AfterAttack always waits at least
		// k_MinAttackDelay.
		m_AttackDelay = Mathf.Max(k_MinAttackDelay, attackDelay);
		// The random offset lies in -0.15 to 0.15 and is clamped to 0 to 1.5, so negative draws
		// become 0 and m_Speed ends between speed and speed + 0.15.
		m_Speed = speed + Mathf.Clamp(Random.Range(-k_SpeedRandomRange * 0.5f, k_SpeedRandomRange * 0.5f), 0.0f, k_MaxSpeed);
	}

	/// <summary>
	/// Hits may interrupt only Idle and Move, so attack, after-attack and death animations run to
	/// their end.
	/// </summary>
	protected override bool CanChangeHitState()
	{
		if (m_State == State.Idle || m_State == State.Move)
		{
			return true;
		}
		return false;
	}

	protected override void StartMove()
	{
		base.StartMove();
		m_MoveTime = 0.0f;
		m_FollowMove.isFollow = true;
	}

	protected override void PostSetState()
	{
		base.PostSetState();
		
		if (m_State != State.Move)
		{
			// Following is on only during Move, because StartMove is the one place that turns it
			// back on.
			m_FollowMove.isFollow = false;
		}
	}

	public override void StartPlay()
	{
		base.StartPlay();
		SetState(State.Move, false);
	}

	public override void OnFinishIdle()
	{
		base.OnFinishIdle();

		if (StageManager.Instance.isPlaying && !m_Player.IsDead())
		{
			// Invoke takes the method name, so renaming SetMoveState breaks this, the cancels in
			// StartAttack and StartDie, and any override in a subclass.
			Invoke("SetMoveState", m_IdleToMoveTime);
		}
	}

	protected virtual void OnNoticeTriggerEvent(GameObject targetObject)
	{
		if (m_Player.IsDead())
		{
			return;
		}
		if (m_State == State.Idle || m_State == State.Move)
		{
			SetState(State.Attack, false);
		}
	}

	/// <summary>
	/// Left empty, so this enemy never switches into a damaged mode.
	/// </summary>
	protected override void CheckAndSetDamagedMode()
	{
	}

	protected virtual void OnCollisionExit2D(Collision2D coll)
	{
		if (coll.gameObject.CompareTag("Player"))
		{
			StopCoroutine(IgnoreCollisionTemporaryWithPlayer());
			// Collision with the player comes back as soon as contact ends, without waiting for
			// the pull-back time.
			IgnoreColliderWithPlayer(false);
		}
		if (coll.gameObject.CompareTag("Obstacle"))
		{
			m_IsCollideUpperObstacle = false;
		}
	}

	public override void OnFinishAttack()
	{
		if (IsDead())
		{
			return;
		}
		base.OnFinishAttack();
		// The AfterAttack state begins m_AttackDelay seconds after the attack animation ends.
		Invoke("SetAfterAttackState", m_AttackDelay);
	}

	protected virtual void SetAfterAttackState()
	{
		if (IsDead())
		{
			return;
		}

		SetState(State.AfterAttack, false);
	}

	protected override void StartAfterAttack()
	{
		base.StartAfterAttack();
		SoundManager.Instance.PlayEffect(afterAttackClip);
	}

	public override void OnFinishAfterAttack()
	{
		if (IsDead())
		{
			return;
		}
		base.OnFinishAfterAttack();
		SetState(State.Idle, false);
	}
	
	protected override void StartDie()
	{
		base.StartDie();
		// Pending delayed transitions are cancelled so a dead soldier cannot be moved back into
		// Move or AfterAttack.
		CancelInvoke("SetMoveState");
		CancelInvoke("SetAfterAttackState");
		m_Rigidbody.simulated = false;
	}

	public override void OnFinishDie()
	{
		base.OnFinishDie();
		// Only a non-assistant that is the last enemy to die, or that has no controller, plays the
		// die dialogue, which ends in Solid; every other soldier goes to Solid at once.
		if (m_EnemyType != EnemyType.Assistant && (m_EnemyController == null || 
		                                        m_EnemyController.lastDeadEnemyTransform == gameObject.transform))
		{
			if (m_EnemyController != null)
			{
				m_EnemyController.textBalloonTransform = textBalloonTransform;
			}
			StageManager.Instance.StartEnemyDieDialogue(FinishEnemyDieDialogue, true);
		}
		else
		{
			SetState(State.Solid, false);
		}
	}

	public override void OnFinishSolid()
	{
	    base.OnFinishSolid();
		// Uses the same condition as OnFinishDie, so only that one soldier starts the stage-clear
		// dialogue.
		if (m_EnemyType != EnemyType.Assistant && (m_EnemyController == null || 
		                                        m_EnemyController.lastDeadEnemyTransform == gameObject.transform))
		{
		    StartStageClearDialogue();
		}
	}

	private void OnEnemyDieDialogueFinished()
	{
		SetState(State.Solid, false);
	}

	private void FinishEnemyDieDialogue()
	{
		SetState(State.Solid, false);
	}

	protected override void StartAttack()
	{
		base.StartAttack();
		// Drops a SetMoveState that is still waiting from an earlier Idle, which would otherwise
		// cut the attack short.
		CancelInvoke("SetMoveState");
		SoundManager.Instance.PlayEffect(attackClip);
	}

	private IEnumerator IgnoreCollisionTemporaryWithPlayer()
	{
		// Ignores collisions with the player for pullBackTime seconds, long enough for the push
		// from OnCollisionEnter2D to finish.
		IgnoreColliderWithPlayer(true);
		yield return new WaitForSeconds(m_Player.pullBackTime);
		IgnoreColliderWithPlayer(false);
	}

	private IEnumerator IgnorePlayerCollisionTemporarily()
	{
		IgnoreColliderWithPlayer(true);
		yield return new WaitForSeconds(m_Player.pullBackTime);
		IgnoreColliderWithPlayer(false);
	}

	protected override void Update()
	{
		base.Update();

		if (m_State != State.Move)
		{
			return;
		}

		else if (m_MoveTime > m_MoveToIdleTime)
		{
			// Once the move time drawn in InitAttack has run out, the soldier rests in Idle, and
			// OnFinishIdle later schedules the next Move.
			SetState(State.Idle, false);
		}
		else
		{
			m_MoveTime += Time.deltaTime;
			// Lower edge of a one-unit band where the soldier counts as level with its target.
			float followY = m_FollowMove.targetTransform.position.y + m_FollowMove.targetOffset.y;
			if (m_FollowMove.directionType == FollowMove.DirectionType.Four)
			{
				//4방향으로 설정되어 있을 때 특수하게 처리.
				//위쪽 벽에 부딛혔을 때에는 왼쪽 또는 오른쪽으로 우선으로 이동.
				if (m_IsCollideUpperObstacle)
				{
					m_FollowMove.fourDirectionPriorityType = FollowMove.FourDirectionPriorityType.AxisX;
				}
				//타겟 y 범위 아래쪽 또는 위쪽에 위치해 있을 때, 캐릭터 정렬을 위해서 y축으로 이동.
				else if (transform.position.y < followY || transform.position.y > followY + 1.0f)
				{
					// With the target at y 0 and no offset, a soldier at y -0.5 or 1.5 moves
					// vertically first, while one at y 0.5 moves along x.
					m_FollowMove.fourDirectionPriorityType = FollowMove.FourDirectionPriorityType.AxisY;
				}
				//타겟 y 범위 내부에 위치해 있을 때, x축으로 이동.
				else
				{
					m_FollowMove.fourDirectionPriorityType = FollowMove.FourDirectionPriorityType.AxisX;
				}
				// The four-direction animation uses the FollowMove direction angle instead of the
				// raw target angle.
				Utils.SetAnimatorMoveXYByDegree4Direction(m_Animator, m_FollowMove.targetDirectionAngle);
			}
			else if (m_FollowMove.directionType == FollowMove.DirectionType.Eight)
			{
				// Eight-direction movement still maps onto the four-direction animation set.
				Utils.SetAnimatorMoveXYByDegree8To4Direction(m_Animator, m_FollowMove.targetAngle);
			}
			else
			{
				// Any other direction type feeds the exact unit vector of the target angle to the
				// animator.
				m_Animator.SetFloat(MetaData.X, Mathf.Cos(m_FollowMove.targetAngle * Mathf.Deg2Rad));
				m_Animator.SetFloat(MetaData.Y, Mathf.Sin(m_FollowMove.targetAngle * Mathf.Deg2Rad));
			}
		}
	}

	private void IgnoreColliderWithPlayer(bool value)
	{
		Physics2D.IgnoreCollision(m_Collider, m_PlayerCollider, value);
	}

	private void SetIgnoreCollisionWithPlayer(bool value)
	{
		Physics2D.IgnoreCollision(m_Collider, m_PlayerCollider, value);
	}

	protected override void Awake()
	{
		base.Awake();
		// The notice trigger sits on a child object, and the other components are on this one.
		m_NoticeTrigger = GetComponentInChildren<NoticeTrigger>();
		m_FollowMove = GetComponent<FollowMove>();
		m_Rigidbody = GetComponent<Rigidbody2D>();
		m_Collider = GetComponent<Collider2D>();
	}

	public void InitBySoldierSpawner(ShotgunSoldier bossEnemy)
	{
		// Copies the boss's spawn settings into this soldier's fields; they only take effect on
		// the next Init, which calls InitAttack.
		attackDelay = bossEnemy.spawnSoldierAttackDelay;
		electricShockTime = bossEnemy.spawnSoldierElectricShockTime;
		idleTime = bossEnemy.spawnSoldierIdleTime;
		idleTimeInterval = bossEnemy.spawnSoldierIdleTimeInterval;
		minMoveTime = bossEnemy.spawnSoldierMinMoveTime;
		maxMoveTime = bossEnemy.spawnSoldierMaxMoveTime;
		noticeTime = bossEnemy.spawnSoldierNoticeTime;
		noticeRate = bossEnemy.spawnSoldierNoticeRate;
	}

	public void SetValue(ShotgunSoldier bossEnemy)
	{
		attackDelay = bossEnemy.spawnSoldierAttackDelay;
		electricShockTime = bossEnemy.spawnSoldierElectricShockTime;
		idleTime = bossEnemy.spawnSoldierIdleTime;
		idleTimeInterval = bossEnemy.spawnSoldierIdleTimeInterval;
		minMoveTime = bossEnemy.spawnSoldierMinMoveTime;
		maxMoveTime = bossEnemy.spawnSoldierMaxMoveTime;
		noticeTime = bossEnemy.spawnSoldierNoticeTime;
		noticeRate = bossEnemy.spawnSoldierNoticeRate;
	}

	protected virtual void OnTargetHitTriggerEvent(GameObject targetObject)
	{
		// The first contact only electrifies the player for electricShockTime, and contact while
		// they are still electrified calls OnHit.
		if (!m_Player.isElec)
		{
			m_Player.StartElec(electricShockTime, m_ElecColor);
		}
		else
		{
			HitInfo hitInfo = new HitInfo(1000, this.gameObject.transform.position, Vector3.zero, 0.0f);
			m_Player.OnHit(hitInfo);
		}
	}
}
