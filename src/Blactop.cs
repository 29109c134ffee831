/*
 * Drives a boss enemy that walks between the waypoints of its PointMove component and attacks at
 * each one. In the Move state Update steps toward the current target, and on arrival picks Attack
 * or Attack2 from the waypoint index. Each finished attack returns to Move, where StartMove
 * advances the waypoint. The jump attack fires a vertical wave at index 0 and a multi-circle burst
 * elsewhere. InitAttack loads the normal or the damaged parameter set into the three projectile
 * components cached in Awake, so Awake must run before Init.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PointMove))]
public class Blactop : EnemyObject {


	#region === Public Parameters ===
	/// <summary>
	/// Handed to PointMove.Init together with start index 0.
	/// </summary>
	public bool[] loopForwardArray = { true, true, false };
	/// <summary>
	/// Multiplies speed while damaged: speed 2 with rate 1.5 gives m_Speed 3.
	/// </summary>
	public float damagedSpeedRate = 1.5f;

	public Transform attackPositionTransform;
	public Transform attackPositionVerticalWaveTransform;
	public GameObject damagedSteamGroup;
	public GameObject projectileControllerObject;

	[Header("Jump Attack 1")]
	public float[] jumpAttackDistanceArray;
	public int[] jumpAttackFireCountArray;
	public float[] jumpAttackIntervalArray;
	/// <summary>
	/// The _Damaged arrays replace the three above once m_DamageState is not Normal; InitAttack
	/// picks one set.
	/// </summary>
	public float[] jumpAttackDistanceArray_Damaged;
	public int[] jumpAttackFireCountArray_Damaged;
	public float[] jumpAttackIntervalArray_Damaged;

	[Header("Jump Attack 2")]
	public float spawnDistanceX = 1;
	public int maxWidthCount = 5;
	public float spawnDistanceY = 1.5f;
	public float spawnDistanceY_Damaged = 1.1f;
	public int waveSpawnCount = 4;
	public int waveSpawnCount_Damaged = 6;
	public float waveSpawnInterval = 0.2f;
	public float waveSpawnInterval_Damaged = 0.1f;

	[Header("Saw Attack")]
	public float sawFirstMoveTime = 1f;
	public float sawGroupRotationTime = 2f;
	public float sawGroupStayTime = 1f;
	public float sawGroupRotationSpeed = 2f;
	public float sawMoveSpeed = 4f;
	public int sawCount = 6;
	public int sawCount_Damaged = 12;
	#endregion

	#region === Private Parameters ===
	private ProjectileController m_ProjectileController;
	private CircleRotateStayGoProjectiles m_SawProjectiles;
	private MultiCircleSpawnProjectiles m_MultiCircleSpawnProjectiles;
	private VerticalWaveSpawnProjectiles m_VerticalWaveSpawnProjectiles;
	private PointMove m_PointMove;
	const float k_BombHitItemDropRate = 0.4f;
	const float k_ContinuousHitItemDropRate = 0.2f;
	#endregion


	#region === OverrideMethods ===
	protected override void PostSetState()
	{
		base.PostSetState();
		// In the Normal damage state the steam is left as Init set it, hidden.
		if ( m_DamageState == DamageState.Normal ) return;

		// When damaged, steam is hidden during Provoke, Solid and Attack and shown in every other
		// state.
		if ( m_State == State.Provoke || m_State == State.Solid || m_State == State.Attack )
		{
			damagedSteamGroup.SetActive(false);
		}
		else
		{
			damagedSteamGroup.SetActive(true);
		}
	}

	protected override void StartDie()
	{
		base.StartDie();

		// With the event scene enabled, the overridden ChangeToSolid runs the dialogue chain;
		// otherwise the base version runs.
		if ( Global.Instance.ShowEventScene() )
			StartCoroutine(ChangeToSolid());
		else
			StartCoroutine(base.ChangeToSolid());
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.CompareTag("Player") && IsDead() == false)
		{
			// Pushes the player away from the boss position on contact, only while the boss is
			// alive.
			EnemyObject.m_Player.StartPullBack(transform.position);
		}
	}

	protected override bool CanChangeHitState()
	{
		// Hit reactions may interrupt only the Move state.
		if ( m_State == State.Move )
			return true;
		return false;
	}

	public override void WakeUp()
	{
		base.WakeUp();
		SetState(State.Provoke);
	}

	protected override void Update()
	{
		base.Update();

		if ( m_State == State.Move )
		{
			// A dead player sends the boss to Idle instead of attacking.
			if (Utils.IsArrived(m_PointMove.targetPos, transform.position) == true)
			{
				if ( m_Player.IsDead() )
				{
					SetState(State.Idle);
				}
				else
				{
					// Indices 0 and 2 lead to Attack, any other index to Attack2.
					if (m_PointMove.targetIndex == 2 || m_PointMove.targetIndex == 0)
						SetState(State.Attack);
					else
						SetState(State.Attack2);
				}
					
			}
			else
			{
				// Moves at most m_Speed * deltaTime per frame, so the damaged speed set in
				// InitAttack applies here.
				transform.position = Vector3.MoveTowards(transform.position, m_PointMove.targetPos, m_Speed * Time.deltaTime);
			}
		}
	}

	protected override void StartMove()
	{
		base.StartMove();
		// Advancing on entering Move means each trip heads to a new waypoint, whose index Update
		// then uses to choose the attack.
		m_PointMove.GoNextTargetPos();
	}
	#endregion

	public override void Init()
	{
		base.Init();
		damagedSteamGroup.SetActive(false);

		InitAttack();

		// Each projectile component is reset after InitAttack has configured it.
		m_ProjectileController.Init();
		m_MultiCircleSpawnProjectiles.Reset();
		m_VerticalWaveSpawnProjectiles.Reset();
		m_SawProjectiles.Reset();

		// Restarts the waypoint route at index 0.
		m_PointMove.Init(0, loopForwardArray);


	}


	protected override IEnumerator ChangeToSolid()
	{
		// Waits 8 seconds before turning Solid, then 4 more before the death dialogue; its
		// callback starts the event scene, whose callback starts the stage-clear dialogue.
		yield return new WaitForSeconds(8f);
		SetState(State.Solid);

		yield return new WaitForSeconds(4f);
		SceneSingleton<StageManager>.Instance.StartEnemyDieDialogue( StartEventScene, true );
	}

	void StartEventScene()
	{
		SceneSingleton<StageManager>.Instance.StartEnemyDieEventScene( StartStageClearDialogue );
	}


	protected override void StartAttack()
	{
		base.StartAttack();
	}

	public override void OnFinishIdle()
	{
		base.OnFinishIdle();

		// Resumes moving only while the stage is playing and the player lives; otherwise the boss
		// stays idle.
		if ( SceneSingleton<StageManager>.Instance.isPlaying && m_Player.IsDead() == false )
			SetState(State.Move);
	}

	public override void OnFinishProvoke()
	{
		base.OnFinishProvoke();
		// Ends the invincibility set in StartProvoke, so the boss cannot be hurt while provoking.
		invincible = false;
		SetState(State.Move);
	}

	public override void OnFinishAttack()
	{
		// Returns early so a dead boss is not sent back to Move.
		if ( IsDead() ) return;

		base.OnFinishAttack();
		SetState(State.Move);
	}

	public void OnStartJumpAttack()
	{
		// targetIndex is still the waypoint just reached, since StartMove advances it only when
		// Move begins.
		if (m_PointMove.targetIndex == 0)
		{
			m_VerticalWaveSpawnProjectiles.Fire();
			SoundManager.Instance.PlayEffect(attackClip);
		}
		else
		{
			m_MultiCircleSpawnProjectiles.Fire();
		}

		SoundManager.Instance.PlayEffect(afterAttackClip);

		OnJumpShake();
	}

	void OnJumpShake()
	{
		CameraManager.Instance.Shake(0.6f, 0.3f, 0.017f );
		// Invoke calls by method name, so renaming JumpSecondShake would silently drop the second
		// shake half a second later.
		Invoke("JumpSecondShake", 0.5f );
	}

	void JumpSecondShake()
	{
		CameraManager.Instance.Shake(2f, 0.3f, 0.017f);
	}

	public override void OnFinishAttack2()
	{
		if ( IsDead() ) return;

		base.OnFinishAttack2();
		SetState(State.Move);
	}

	public override void StartProvoke()
	{
		base.StartProvoke();
		invincible = true;
	}

	public void OnStartAfterAttack2Sound()
	{
		SoundManager.Instance.PlayEffect(afterAttack2Clip);
	}

	#region === Init ===
	protected override void Awake()
	{
		base.Awake();

		// All three attack components are looked up on the same object as the
		// ProjectileController.
		m_ProjectileController = projectileControllerObject.GetComponent<ProjectileController>();
		m_SawProjectiles = projectileControllerObject.GetComponent<CircleRotateStayGoProjectiles>();
		m_MultiCircleSpawnProjectiles = projectileControllerObject.GetComponent<MultiCircleSpawnProjectiles>();
		m_VerticalWaveSpawnProjectiles = projectileControllerObject.GetComponent<VerticalWaveSpawnProjectiles>();

		m_PointMove = GetComponent<PointMove>();
	}
	#endregion

	#region === Attack ===

	public void OnStartSawAttack()
	{
		m_SawProjectiles.Fire();
		SoundManager.Instance.PlayEffect(attack2Clip);
	}

	protected override void InitAttack()
	{
		base.InitAttack();
		m_ProjectileController.Init();

		// Values are copied at call time, so InitAttack must run again after the damage state
		// changes for the damaged set to take effect.
		if (m_DamageState == DamageState.Normal)
		{
			m_Speed = speed;

			m_MultiCircleSpawnProjectiles.Init(attackPositionTransform,
				jumpAttackDistanceArray,
				jumpAttackFireCountArray,
				jumpAttackIntervalArray );
			m_SawProjectiles.Init(attackPositionTransform,
				sawFirstMoveTime,
				sawGroupRotationTime,
				sawGroupRotationSpeed,
				sawGroupStayTime,
				sawMoveSpeed,
				sawCount );
			m_VerticalWaveSpawnProjectiles.Init(
				attackPositionVerticalWaveTransform,
				spawnDistanceX,
				maxWidthCount,
				spawnDistanceY,
				waveSpawnCount,
				waveSpawnInterval );
		}
		else
		{
			m_Speed = speed * damagedSpeedRate;
			m_MultiCircleSpawnProjectiles.Init(attackPositionTransform,
				jumpAttackDistanceArray_Damaged,
				jumpAttackFireCountArray_Damaged,
				jumpAttackIntervalArray_Damaged );
			m_SawProjectiles.Init(attackPositionTransform,
				sawFirstMoveTime,
				sawGroupRotationTime,
				sawGroupRotationSpeed,
				sawGroupStayTime,
				sawMoveSpeed,
				sawCount_Damaged );
			
			m_VerticalWaveSpawnProjectiles.Init(
				attackPositionVerticalWaveTransform,
				spawnDistanceX,
				maxWidthCount,
				spawnDistanceY_Damaged,
				waveSpawnCount_Damaged,
				waveSpawnInterval_Damaged );
		}
	}
	#endregion

}
