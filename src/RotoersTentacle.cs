/*
 * Runs an enemy that provokes while invincible, then cycles Move and Attack using FollowMove and
 * animation callbacks. OnStartMove fixes a target near a snapshot of the player's position.
 * Arrival invokes OnTargetArrivedEvent, which switches to Attack. During Attack, the jump
 * callbacks make it drift sideways in the last faced direction. Finishing Attack returns to Move,
 * or to Idle when the stage is not playing or the player is dead. Idle resumes Move once play
 * continues. Dying stops following, and OnFinishDie deactivates the object.
 */
using UnityEngine;

[RequireComponent (typeof(FollowMove))]
public class RotoersTentacle : EnemyObject
{
	private FollowMove m_FollowMove;

	private Vector3 m_OriginalBodyScale;
	/// <summary>
	/// Copy of the body scale with x negated, used to mirror the body toward the player.
	/// </summary>
	private Vector3 m_InversBodyScale;

	public float jumpMoveSpeed = 3.0f;
	public float speedRandomRate = 0.2f;

	public float moveTargetOffsetX = 1.5f;
	public float moveTargetOffsetY = -0.3f;
	public float moveTargetRandomOffsetY = 1.5f;

	public float moveThreshold = 0.6f;
	private bool m_IsInJump;

	// x 1 or -1
	private int m_DirectionX;

	protected override void Awake ()
	{
		base.Awake();

		m_FollowMove = GetComponent<FollowMove>();
		m_OriginalBodyScale = bodyTransform.localScale;
		m_InversBodyScale = m_OriginalBodyScale;
		m_InversBodyScale.x *= -1.0f;
	}

	public override void OnFinishDie()
	{
		base.OnFinishDie();
		OnDeactive();
	}

	private void OnTargetArrivedEvent(bool isPriorityTarget)
	{
		SetState(MovingObject.State.Attack);
	}


	protected override void CheckAndSetDamagedMode ()
	{	}

	public override void Init()
	{
		// Speed falls in the range from speed to speed times (1 + speedRandomRate). For example,
		// speed 2, rate 0.2 and a random value of 0.5 give 2.2.
		m_Speed = speed + speed * UnityEngine.Random.value * speedRandomRate;
		m_OriginalPosition = transform.position;	
		base.Init();

		m_IsInJump = false;
		m_FollowMove.isFollow = false;
		m_FollowMove.Init(m_Speed, OnTargetArrivedEvent, moveThreshold);
		// Stays invincible through Provoke; OnFinishProvoke clears the flag.
		invincible = true;
		m_ShowHitExplosion = false;
	}

	public override void OnFinishMove()
	{
		if (IsDead())
			return;
		
		base.OnFinishMove();

		if (SceneSingleton<StageManager>.Instance.isPlaying == false || EnemyObject.m_Player.IsDead())
		{
			SetState(MovingObject.State.Idle);
		}
	}

	protected override void SetInitAnimationState()
	{
		SetState(MovingObject.State.Provoke, true);
		// Restarts animator layer 0 at normalized time 0.
		this.m_Animator.Play(0, 0, 0.0f);
	}

	public void OnStopMove()
	{
		// Following stops only in Move with no reserved state pending, the same guard OnStartMove
		// uses.
		if (m_State == MovingObject.State.Move && m_ReservedState == State.None)
			m_FollowMove.isFollow = false;
	}

	protected override void StartDie()
	{
		base.StartDie();
		m_FollowMove.isFollow = false;
	}

	public override void OnFinishProvoke()
	{
		base.OnFinishProvoke();
		invincible = false;
		SetState(MovingObject.State.Move);
	}

	public override void OnFinishIdle()
	{
		base.OnFinishIdle();
		// Idle loops back into Move only while the stage is playing and both sides are alive.
		if (SceneSingleton<StageManager>.Instance.isPlaying && EnemyObject.m_Player.IsDead() == false && IsDead() == false)
			SetState(MovingObject.State.Move, true);
	}

	public override void OnFinishAttack()
	{
		if (IsDead())
			return;
		
		base.OnFinishAttack();

		if (SceneSingleton<StageManager>.Instance.isPlaying == false || EnemyObject.m_Player.IsDead())
		{
			SetState(MovingObject.State.Idle);
		}
		else
		{
			SetState(MovingObject.State.Move);
		}
	}

	public void SetDie()
	{
		// Zeroing HP before entering Die keeps the kill consistent with the death state.
		HealthValue = 0;
		SetState(MovingObject.State.Die);
	}

	protected override void StartAttack()
	{
		base.StartAttack();
		// Any jump flag left over from an earlier attack is cleared.
		m_IsInJump = false;
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.CompareTag("Player") && IsDead() == false)
		{
			EnemyObject.m_Player.StartPullBack(this.transform.position);
		}
	}

	protected override void Update()
	{
		base.Update();

		if (m_State == MovingObject.State.Move)
		{
			// Move Animation에서만 뒤집는다
			if (m_FollowMove.isFollow)
			{
				Vector3 playerPos = EnemyObject.m_PlayerObject.transform.position;
				// Equal x counts as the right side.
				if (playerPos.x < transform.position.x)
				{
					bodyTransform.localScale = m_InversBodyScale;
					m_DirectionX = -1;
				}
				else
				{
					bodyTransform.localScale = m_OriginalBodyScale;
					m_DirectionX = 1;
				}
			}
		}
		else if (m_State == MovingObject.State.Attack)
		{
			// Jump중이면 x방향으로 이동한다.
			if (m_IsInJump)
			{
				// For example, speed 3 at 0.02 seconds per frame drifts 0.06 units per frame
				// toward the last faced side.
				transform.Translate(jumpMoveSpeed * Time.deltaTime * m_DirectionX, 0, 0);
			}
		}
	}

	public void OnStartMove()
	{
		if (m_State == MovingObject.State.Move && m_ReservedState == State.None)
		{
			m_FollowMove.isFollow = true;
			// Clearing targetTransform makes it chase the fixed snapshot below rather than the
			// live player.
			m_FollowMove.targetTransform = null;
			m_FollowMove.secondFixedTargetPosition = EnemyObject.m_PlayerObject.transform.position;
			// With the defaults, the vertical offset ranges from -1.8 to 1.2 relative to the
			// player.
			m_FollowMove.secondFixedTargetPosition.y += moveTargetOffsetY + UnityEngine.Random.Range(-moveTargetRandomOffsetY, moveTargetRandomOffsetY);
			// The sign of the tentacle's own x picks the side: a negative x moves the target left
			// by moveTargetOffsetX, otherwise right.
			m_FollowMove.secondFixedTargetPosition.x += (transform.position.x < 0) ? -moveTargetOffsetX : moveTargetOffsetX;
		}
	}

	public void OnStopJump()
	{
		m_IsInJump = false;
		
	}

	public void OnStartJump()
	{
		m_IsInJump = true;	
	}

}
