/*
 * Runs one arm of the Rotoers boss as its own enemy. Rotoers starts it through SetAttack and then
 * configures it with SetAttack2Value or SetAttack34Value. In the grab attack the arm enters from
 * one side and chases a point offset from the player until its follow time runs out. If its notice
 * trigger touches the player, it carries them at a catch point until OnAttack2Damage releases and
 * hits them. Every finished attack or death ends by deactivating the GameObject.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RotoersArm : EnemyObject
{
	/// <summary>
	/// Switched off in OnDisable each time the arm is disabled.
	/// </summary>
	public GameObject[] deactiveTargetArray;
	public float attack2ArmLengthY = 1.0f;
	public float attack2ArmLengthX = 5.0f;
	public float attack2GoBackSpeed = 5.0f;
	/// <summary>
	/// Upper cap on the y of the chase goal during BeforeAttack2, drawn by the gizmo.
	/// </summary>
	public float attack2MoveLimitY = 2.0f;
	public NoticeTrigger attack2NoticeTrigger;
	public Transform attack2CatchPosition;
	
	private Rotoers m_Rotoers;
	private Vector3 m_DefaultScale;
	/// <summary>
	/// Default scale with x negated, used when the arm works from the left side.
	/// </summary>
	private Vector3 m_ReversXSCale;
	private Vector3 m_Attack2GoalPosition;
	private float m_Attack2FollowTime;
	private float m_Attack2MoveSpeed;
	private bool m_Attack2IsRightSide;
	private bool m_IsSuccessAttack2;
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(new Vector3(-5, attack2MoveLimitY, 0), new Vector3(5, attack2MoveLimitY, 0));
	}
	
	/// <summary>
	/// The hit goes to the Rotoers body first and is ignored if the body rejects it or the arm is
	/// already in Hit. Only in BeforeAttack2 does the arm enter Hit; otherwise damage comes
	/// straight off HealthValue. Death is started here only in Attack, Attack3 or Attack4.
	/// </summary>
	public override bool OnHit(HitInfo info)
	{
		if(m_Rotoers.OnHit(info) == false || m_State == State.Hit)
		{
			return false;
		}
		SetHitColor(info.IsContinuous, info.IsPoison);
		
		if(CanChangeHitState())
		{
			m_PrevHitState = m_State;
			SetState(State.Hit);
		}
		else
		{
			HealthValue -= info.Damage;
		}
	
		if(HealthValue <= 0)
		{
			if(m_State == State.Attack || m_State == State.Attack3 || m_State == State.Attack4)
			{
				SetState(State.Die);
			}
		}
		return true;
	}
	
	protected override void Update()
	{
		base.Update();
		if(m_State == State.Attack2)
		{
			if(m_IsSuccessAttack2)
			{
				// Pins the caught player to the catch point each frame with x kept 0.7 inside the
				// map bounds (z becomes 0), and shows their body only while the catch point object
				// is active.
				m_Player.transform.position = new Vector3(Mathf.Min(Mathf.Max(attack2CatchPosition.position.x, SceneSingleton<StageManager>.Instance.mapBounds.min.x+0.7f), SceneSingleton<StageManager>.Instance.mapBounds.max.x-0.7f), attack2CatchPosition.position.y);
				m_Player.bodySpriteRenderer.enabled = attack2CatchPosition.gameObject.activeSelf;
			}
		}
		else if(m_State == State.AfterAttack2)
		{
			// The goal x comes from StartAfterAttack2, while y keeps its last chase value.
			if(Utils.IsArrived(transform.position, m_Attack2GoalPosition, k_DieDropItemInterval))
			{
				Deactive();
			}
			else
			{
				transform.position = Vector3.MoveTowards(transform.position, m_Attack2GoalPosition, attack2GoBackSpeed*Time.deltaTime);
			}
			
		}
		else if(m_State == State.BeforeAttack2)
		{
			m_Attack2FollowTime -= Time.deltaTime;
			// A dead body cuts the chase short, so the arm starts retracting on this frame.
			if(m_Rotoers.IsDead())
			{
				m_Attack2FollowTime = 0;
			}
			if(m_Attack2FollowTime <= 0)
			{
				SetState(State.AfterAttack2);
				return;
			}
			
			// The goal is the player offset sideways by attack2ArmLengthX, kept from passing the
			// Rotoers reference x (mirrored on the left). Example: reference x -4, length 5, right
			// side, player at -10 gives -5, clamped to -4.
			m_Attack2GoalPosition = m_PlayerObject.transform.position;
			if(m_Attack2IsRightSide)
			{
				m_Attack2GoalPosition.x += attack2ArmLengthX;
				if(m_Attack2GoalPosition.x < m_Rotoers.attack2TopLeftPosition.position.x)
				{
					m_Attack2GoalPosition.x = m_Rotoers.attack2TopLeftPosition.position.x;
				}
			}
			else
			{
				m_Attack2GoalPosition.x -= attack2ArmLengthX;
				if(m_Attack2GoalPosition.x > - m_Rotoers.attack2TopLeftPosition.position.x)
				{
					m_Attack2GoalPosition.x = - m_Rotoers.attack2TopLeftPosition.position.x;
				}
			}
			
			m_Attack2GoalPosition.y += attack2ArmLengthY;
			if(m_Attack2GoalPosition.y > attack2MoveLimitY)
			{
				m_Attack2GoalPosition.y = attack2MoveLimitY;
			}
			
			transform.position = Vector3.MoveTowards(transform.position, m_Attack2GoalPosition, m_Attack2MoveSpeed*Time.deltaTime);
		}
		
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		
		for(int i=0; i<deactiveTargetArray.Length; ++i)
		{
			deactiveTargetArray[i].SetActive(false);
		}
	}
	
	protected override void StartDie()
	{		
		base.StartDie();
	}
	
	public override void OnFinishDie()
	{
		base.OnFinishDie();
		Deactive();
	}
	
	private void Deactive()
	{
		gameObject.SetActive(false);
	}
	
	protected override void CheckAndSetDamagedMode()
	{
		
	}
	
	/// <summary>
	/// Ends a grab: restores the player's body and joystick, then hits them with evasion off only
	/// for this call.
	/// </summary>
	public void OnAttack2Damage()
	{		
		m_IsSuccessAttack2 = false;
		m_Player.bodySpriteRenderer.enabled = true;
		SceneSingleton<StageManager>.Instance.PlayJoystick();
		m_Player.canEvade = false;
		m_Player.OnHit(new HitInfo(1000, m_Player.transform.position, Vector3.down, 10));
		m_Player.canEvade = true;
	}
	
	/// <summary>
	/// Caches the player on first use, restores full health, colour and unmirrored scale, and
	/// forces the given state.
	/// </summary>
	public void SetAttack(Rotoers rotoers, State attackState)
	{
		m_Rotoers = rotoers;
		if(m_PlayerObject == null)
		{
			m_PlayerObject = SceneSingleton<StageManager>.Instance.playerObject;
			m_Player = m_PlayerObject.GetComponent<Player>();
		}
		HealthValue = hp;
		SetNormalColor();
		transform.localScale = m_DefaultScale;
		SetState(attackState, true);
	}
	
	public override void OnFinishAttack()
	{
		base.OnFinishAttack();
		Deactive();
	}
	
	public void SetAttack34Value(bool isRightSide)
	{
		if(isRightSide)
		{
			transform.localScale = m_DefaultScale;
		}
		else
		{
			transform.localScale = m_ReversXSCale;
		}
	}
	
	public override void OnFinishAttack3()
	{
		base.OnFinishAttack3();
		Deactive();
	}
	
	public override void OnFinishAttack4()
	{
		base.OnFinishAttack4();
		Deactive();
	}
	
	/// <summary>
	/// Touching a living arm pushes the player back from its position.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D coll)
	{		
		if (coll.gameObject.CompareTag("Player") &&
			IsDead() == false)
		{
			m_Player.StartPullBack(transform.position);
		}
	}
	
	/// <summary>
	/// The grab succeeds only during the chase, with neither the body nor the player dead and the
	/// player not invincible. It resets time scale, stops input and turns off the player's
	/// simulation before Update carries them.
	/// </summary>
	private void Attack2HitedToPlayer(GameObject targetObject)
	{
		if(m_State != State.BeforeAttack2 ||
			m_Rotoers.IsDead() ||
			m_Player.IsDead() || m_Player.invincible)
		{
			return;
		}
		SetState(State.Attack2);
		SceneSingleton<TimeScaleManager>.Instance.StartNormalTime();
		SceneSingleton<StageManager>.Instance.StopJoystick();
		m_Player.SetSimulated(false);
		m_IsSuccessAttack2 = true;
	}
	
	/// <summary>
	/// A dead arm does not withdraw.
	/// </summary>
	public override void OnFinishAttack2()
	{
		if(IsDead())
		{
			return;
		}
		base.OnFinishAttack2();
		SetState(State.AfterAttack2);
	}
	
	protected override void StartAttack2()
	{
		base.StartAttack2();
	}
	
	/// <summary>
	/// Must follow SetAttack, because it reads m_Rotoers. It places the arm at the bottom-right
	/// reference x (negated for the left side) at a random y between the two reference points,
	/// mirrors it, and arms the trigger with the grab callback.
	/// </summary>
	public void SetAttack2Value(float followTime, float moveSpeed, bool isRightSide)
	{
		m_Attack2FollowTime = followTime;
		m_Attack2MoveSpeed = moveSpeed;	
		m_Attack2IsRightSide = isRightSide;
		if(isRightSide)
		{			
			transform.position = new Vector3(m_Rotoers.attack2BottomRightPosition.position.x, Random.Range(m_Rotoers.attack2TopLeftPosition.position.y, m_Rotoers.attack2BottomRightPosition.position.y), 0);
			transform.localScale = m_DefaultScale;
		}
		else
		{
			transform.position = new Vector3(-m_Rotoers.attack2BottomRightPosition.position.x, Random.Range(m_Rotoers.attack2TopLeftPosition.position.y, m_Rotoers.attack2BottomRightPosition.position.y), 0);
			transform.localScale = m_ReversXSCale;
		}
		attack2NoticeTrigger.Init(Attack2HitedToPlayer, true, 0, 1);
	}
	
	/// <summary>
	/// The retreat returns to the side edge the arm entered from.
	/// </summary>
	protected override void StartAfterAttack2()
	{
		base.StartAfterAttack2();
		if(m_Attack2IsRightSide)
		{
			m_Attack2GoalPosition.x = m_Rotoers.attack2BottomRightPosition.position.x;
		}
		else
		{
			m_Attack2GoalPosition.x = -m_Rotoers.attack2BottomRightPosition.position.x;
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		m_DefaultScale = transform.localScale;
		m_ReversXSCale = m_DefaultScale;
		m_ReversXSCale.x *= -1;
	}
	
	/// <summary>
	/// Hit reactions are limited to the chase phase.
	/// </summary>
	protected override bool CanChangeHitState()
	{
		if(m_State == State.BeforeAttack2)
		{
			return true;
		}
		return false;
	}
}
