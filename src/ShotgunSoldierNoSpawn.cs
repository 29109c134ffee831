/*
 * An ElectricSoldier variant that moves until its move time exceeds m_MoveToIdleTime, then
 * attacks, follows each attack with Attack2 and returns to Idle. Its stick bombs are configured
 * through stickBombController and launched toward the player by OnStartStickBomb. Its target-hit
 * trigger hits the player for 1000 damage.
 */
using UnityEngine;

public class ShotgunSoldierNoSpawn : ElectricSoldier
{
	public GameObject guideLine;
	public StickBombController stickBombController;
	public Transform attackPositionTransform;

	public int stickBombCount = 1;
	public float stickBombDistanceRange = 2.5f;

	public int soliderSpawnCount;

	public float levelIncreaseStickBombCount = 0.5f;

	public int spawnSoldierAttackDamage = 10;
	public float spawnSoldierAttackDelay = 1f;
	public float spawnSoldierElectricShockTime = 2f;
	public float spawnSoldierIdleTime = 1f;
	public float spawnSoldierIdleTimeInterval = 5f;
	public float spawnSoldierMinMoveTime = 2f;
	public float spawnSoldierMaxMoveTime = 10f;
	public float spawnSoldierNoticeTime = 0.5f;
	public float spawnSoldierNoticeRate = 1f;

	public override void Init()
	{
		stickBombController.Init();

		base.Init();

		m_DamagedItemDropMaxHp = 0;
		// The normal-drop threshold takes hp as it stands after base.Init, truncated to an int.
		m_NormalItemDropMaxHp = (int)hp;
	}

	protected override void InitAttack()
	{
		base.InitAttack();

		// The requested count is capped by the controller's maximum; e.g. stickBombCount 3 with a
		// maximum of 2 sets 2 bombs.
		int count = Mathf.Min(stickBombController.GetStickBombMaxCount(), stickBombCount);
		stickBombController.SetValues(count, stickBombDistanceRange);
	}

	public override void StartPlay()
	{
		base.StartPlay();
	}

	protected override void StartAttack()
	{
		base.StartAttack();

		if (guideLine != null)
			guideLine.SetActive(true);
	}

	public override void OnFinishAfterAttack()
	{
		if (IsDead())
			return;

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
			return;

		base.OnFinishAttack2();

		SetState(State.Idle, false);
	}

	protected override void StartDie()
	{
		base.StartDie();
	}

	public void OnStartStickBomb()
	{
		stickBombController.StartStickBombs(transform.position, attackPositionTransform.localPosition, m_Player.transform.position);
	}

	protected override void OnTargetHitTriggerEvent(GameObject targetObject)
	{
		m_Player.OnHit(new HitInfo(1000, transform.position, Vector3.down, 2f));
	}

	protected override void Update()
	{
		// This override drives only the Move state; other states do nothing per frame here, and
		// base Update is not called.
		if (m_State != State.Move)
			return;

		if (m_MoveTime > m_MoveToIdleTime)
		{
			SetState(State.Attack, false);
		}
		else
		{
			m_MoveTime += Time.deltaTime;

			// The follow angle in degrees becomes a unit vector for the animator's X and Y
			// parameters, e.g. 90 degrees gives X 0 and Y 1.
			m_Animator.SetFloat(MetaData.X, Mathf.Cos(m_FollowMove.targetDirectionAngle * Mathf.Deg2Rad));
			m_Animator.SetFloat(MetaData.Y, Mathf.Sin(m_FollowMove.targetDirectionAngle * Mathf.Deg2Rad));
		}
	}
}
