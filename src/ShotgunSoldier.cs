/*
 * A boss form of the electric soldier that brings a stick bomb controller and a spawner of minion
 * soldiers and gives the minions its spawnSoldier timing fields. Its cycle runs Move, then Attack
 * when the move time runs out, AfterAttack, Attack2, then Idle, and Idle leads back to Move
 * through the inherited OnFinishIdle. Init prepares both helpers before the base Init, because the
 * base Init calls the overridden InitAttack, which reads their limits. Its death kills the spawned
 * soldiers.
 */
using UnityEngine;

public class ShotgunSoldier : ElectricSoldier 
{
	public GameObject guideLine;
	public StickBombController stickBombController;
	public ElectricSoldierSpawner electricSoldierSpawner;
	public Transform attackPositionTransform;
	public int soliderSpawnCount;
	public float levelIncreaseStickBombCount = 0.5f;
	public int stickBombCount = 1;
	public float stickBombDistanceRange = 2.5f;

	public float spawnSoldierAttackDelay = 1.0f;
	public float spawnSoldierElectricShockTime = 2.0f;
	public float spawnSoldierIdleTime = 1.0f;
	public float spawnSoldierIdleTimeInterval = 5.0f;
	public float spawnSoldierMinMoveTime = 2.0f;
	public float spawnSoldierMaxMoveTime = 10.0f;
	public float spawnSoldierNoticeTime = 0.5f;
	public float spawnSoldierNoticeRate = 1.0f;


	public override void Init()
	{
		// Both helpers must be ready before base.Init, which reaches InitAttack and queries their
		// maximum counts.
		stickBombController.Init();
		electricSoldierSpawner.Init();

		base.Init();
		// Runs after InitAttack has stored the minion count, so the spawner knows how many to
		// place.
		electricSoldierSpawner.StartObjects(this);
	}

	protected override void InitAttack()
	{
		base.InitAttack();
		// Caps the requested bomb count by what the controller can hold.
		int stickBombCount = Mathf.Min(stickBombController.GetStickBombMaxCount(), this.stickBombCount);

		stickBombController.SetValues(stickBombCount, stickBombDistanceRange);


		// Caps the requested soldier count by the spawner's pooled objects, e.g. 6 requested
		// against 4 pooled places 4.
		int playObjectCount = Mathf.Min(electricSoldierSpawner.GetObjectCount(), soliderSpawnCount);
		
		electricSoldierSpawner.SetValues(playObjectCount);
	}

	public override void StartPlay()
	{
		base.StartPlay();
		electricSoldierSpawner.StartPlayObjects();
	}

	protected override void StartAttack()
	{
		base.StartAttack();

		if (guideLine != null)
		{
			guideLine.SetActive(true);
		}
	}

	public override void OnFinishAfterAttack()
	{
		if (IsDead())
		{
			return;
		}
		// Does not call the base version, so the boss goes straight from AfterAttack into Attack2
		// instead of Idle.
		SetState(State.Attack2, false);
	}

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
		SetState(State.Idle, false);
	}

	protected override void StartDie()
	{
		base.StartDie();
		electricSoldierSpawner.KillObjects();
	}

	public void OnStartStickBomb()
	{
		// Passes the attack point as a local offset together with the boss and player world
		// positions.
		stickBombController.StartStickBombs(transform.position,attackPositionTransform.localPosition,m_Player.transform.position);
	}

	protected override void OnTargetHitTriggerEvent(GameObject targetObject)
	{
		HitInfo hitInfo = new HitInfo(1000, transform.position, Vector3.down, 2.0f);
		m_Player.OnHit(hitInfo);
	}

	protected override void Update()
	{
		// Does not call base.Update, so neither the inherited axis choice nor the EnemyObject
		// update runs, and the boss animates only while moving.
		if (m_State != State.Move)
		{
			return;
		}
		
		else if (m_MoveTime > m_MoveToIdleTime)
		{
			// When the move time runs out, the boss attacks instead of idling.
			SetState(State.Attack, false);
		}
		else
		{
			m_MoveTime += Time.deltaTime;

			m_Animator.SetFloat(MetaData.X, Mathf.Cos(m_FollowMove.targetDirectionAngle * Mathf.Deg2Rad));
			m_Animator.SetFloat(MetaData.Y, Mathf.Sin(m_FollowMove.targetDirectionAngle * Mathf.Deg2Rad));
		}
	}

	public void StartStickBomb()
	{
		stickBombController.StartStickBombs(transform.position,attackPositionTransform.localPosition,m_Player.transform.position);
	}
}
