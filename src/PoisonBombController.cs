/*
 * Equips the poison bomb weapon and handles the poison damage over time itself. Init applies the
 * upgrade level, runs poisonDamage through HelmetEffectManager and loads the pools. StartWeapon
 * places and arms a PoisonBomb with MakePoisonSmoke as its callback. AddPoisonTarget registers or
 * refreshes an EnemyObject. Update then deals poisonDamage to each registered target every
 * poisonDamageInterval until its hit count runs out or it dies.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PoisonBombController : PrimaryWeaponController {

	public GameObject explosionObject;
	public GameObject smokeObject;

	[Header("Upgrade Power")]
	public int[] upgradeDamageArray = {11, 13, 15};

	[Header("Upgrade Poison")]
	public int poisonDamage = 3;
	public int[] upgradePoisonDamageArray = {4, 5, 6};
	public int poisonDamageCount = 5;
	public int[] upgradePoisonDamageCountArray = {6, 7, 8};
	public float poisonDamageInterval = 1F;

	[Header("Upgrade Range")]
	public float explosionMoveSpeed = 2.5F;
	public float[] upgradeRange_MoveSpeedArray = {2.7F, 2.9F, 3.1F};

	[Space(15)]
	public float explosionLifeTime = 0.26F;
	public float[] upgradeLifeTimeArray = {0.29F, 0.32F, 0.35F};

	/// <summary>
	/// The inspector value of poisonDamage, saved in Awake. Init overwrites poisonDamage with
	/// upgraded and helmet-increased values, so it needs this base to start from each time.
	/// </summary>
	int m_OriginalPoisonDamage;
	float m_PoisonCheckTime;

	List<PoisonTargetInfo> m_PoisonTargetList = new List<PoisonTargetInfo>();
	/// <summary>
	/// Targets due for removal are gathered here, because a List cannot be changed while foreach
	/// walks it.
	/// </summary>
	List<PoisonTargetInfo> m_RemovePoisonTargetList = new List<PoisonTargetInfo>();

	const float k_StartPosition = 0.18F;
	const float k_PoisonCheckInterval = 0.33F;

	void Validate()
	{
		if (upgradeDamageArray.Length != upgradeRange_MoveSpeedArray.Length) {
			Debug.LogError("Must : upgradeMaxBombCount.Length == upgradeRange_MoveSpeedArray.Length");
		}

		if (upgradeDamageArray.Length != upgradeLifeTimeArray.Length) {
			Debug.LogError("Must : upgradeMaxBombCount.Length == upgradeRange_LifeTimeArray.Length");
		}

		if (upgradeDamageArray.Length != upgradePoisonDamageCountArray.Length) {
			Debug.LogError("Must : upgradeMaxBombCount.Length == upgradePoisonDamageCountArray.Length");
		}

		if (upgradeDamageArray.Length != upgradePoisonDamageCountArray.Length) {
			Debug.LogError("Must : upgradeMaxBombCount.Length == upgradePoisonDamageCountArray.Length");
		}
	}

	protected override void Awake()
	{
		base.Awake();

		m_OriginalPoisonDamage = poisonDamage;
	}
	
	public override void Init()
	{
		base.Init();
		// Drops poison state left over from an earlier run before levels are reapplied.
		m_PoisonTargetList.Clear();

		// A returned 2 gives count 1 and index 0: damage 11, poison 4 per hit, 6 hits, smoke speed
		// 2.7 and lifetime 0.29.
		int count = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
		
		if (count > 0) {
			
			damage = upgradeDamageArray[count - 1];
			m_RemainBombCount = maxBombCount;
			explosionMoveSpeed = upgradeRange_MoveSpeedArray[count - 1];
			explosionLifeTime = upgradeLifeTimeArray[count - 1];
			poisonDamage = upgradePoisonDamageArray[count - 1];
			poisonDamageCount = upgradePoisonDamageCountArray[count - 1];

		} else {
			// Without this, running Init again at level zero would keep the last level's poison
			// damage, or a value that was already increased.
			poisonDamage = m_OriginalPoisonDamage;
		}

		// Applied after the level is chosen, so the increase sits on top of the base or upgraded
		// value.
		poisonDamage = HelmetEffectManager.Instance.GetIncreasedPrimaryWeaponDamage(poisonDamage, m_WeaponId);

		Load(weaponObject, maxBombCount, true);
		m_BombList = pool.GetObjectPoolList(m_WeaponId);
		
		SceneSingleton<WeaponManager>.Instance.bombCounterPanel.Init(maxBombCount);

		SceneSingleton<ExplosionManager>.Instance.Load(explosionObject, maxBombCount * 8, true);
	}
	
	
	public override int GetUpgradeCount()
	{
		return upgradeDamageArray.Length;
	}
	
	public override void StartWeapon(Vector3 position)
	{
		PlayStartWeaponSound();

		// The spawn point is pushed 0.18 units along the player direction, then a further 0.18
		// along Utils.FreeTo8Direction of that direction.
		position += m_Player.direction * k_StartPosition;

		Vector3 dir = Utils.FreeTo8Direction(m_Player.direction);
		position += dir * k_StartPosition;

		DecreaseRemainCount();
		GameObject bomb = GetObject(m_WeaponId);
		bomb.transform.position = position;
		
		PoisonBomb poisonBomb = bomb.GetComponent<PoisonBomb>();
		poisonBomb.Init((int)damage, m_WeaponId, MakePoisonSmoke);
		
		m_Player.SetAttackState();
	}

	/// <summary>
	/// Callback for PoisonBomb.OnActiveTrigger; the smoke gets explosionLifeTime.
	/// </summary>
	public void MakePoisonSmoke(Vector3 position)
	{
		var smoke = GetObject(smokeObject.name).GetComponent<PoisonBombSmoke>();
		smoke.Init(explosionLifeTime, position);
	}

	public override void StopWeapon()
	{

	}

	void Update()
	{		
		// The check timer only advances while some target is poisoned.
		if (m_PoisonTargetList.Count == 0)
			return;

		m_PoisonCheckTime += Time.deltaTime;

		// Runs about every 0.33 s and charges each target the whole elapsed time. With interval 1
		// and checks of 0.34 s, curCheckTime goes 1, 0.66, 0.32, -0.02; a hit lands and it becomes
		// 0.98, so the carry keeps the one-second rhythm.
		if (m_PoisonCheckTime > k_PoisonCheckInterval)
		{
			foreach (var target in m_PoisonTargetList)
			{
				// Dead or inactive monsters are dropped without a hit.
				if (target.poisonedMonster.IsDead() || !target.poisonedMonster.gameObject.activeSelf)
				{
					m_RemovePoisonTargetList.Add(target);
					continue;
				}

				target.curCheckTime -= m_PoisonCheckTime;

				if (target.curCheckTime <= 0)
				{
					target.curCheckTime += poisonDamageInterval;
					target.damagedCount --;
					target.poisonedMonster.OnHit(new HitInfo(poisonDamage, target.poisonedMonster.transform.position, Vector3.zero, 0F, -1, m_WeaponId, false, true));

					// After poisonDamageCount hits (five by default) the target is removed at the
					// end of this pass.
					if (target.damagedCount <= 0)
					{
						m_RemovePoisonTargetList.Add(target);
					}
				}
			}

			m_PoisonCheckTime = 0F;

			if (m_RemovePoisonTargetList.Count > 0)
			{
				foreach (var target in m_RemovePoisonTargetList)
				{
					m_PoisonTargetList.Remove(target);
				}

				m_RemovePoisonTargetList.Clear();
			}
		}
	}

	public void AddPoisonTarget(BaseObject baseObject)
	{
		// Anything that is not an EnemyObject, or is already dead, is ignored.
		var monster = baseObject as EnemyObject;

		if (monster == null || monster.IsDead()) return;

		foreach (var target in m_PoisonTargetList)
		{
			if (target.poisonedMonster == monster)
			{
				// A monster that is already poisoned gets its hit count refilled but keeps its
				// current timer, so poisoning it again does not delay the next hit.
				target.damagedCount = poisonDamageCount;
				return;
			}
		}

		var newTarget = new PoisonTargetInfo();
		newTarget.poisonedMonster = monster;
		// The first hit comes one full interval after the target is registered.
		newTarget.curCheckTime = poisonDamageInterval;
		newTarget.damagedCount = poisonDamageCount;
		
		m_PoisonTargetList.Add(newTarget);
	}
}

/// <summary>
/// Poison state for one target: the time left until its next hit and the hits remaining.
/// </summary>
internal class PoisonTargetInfo
{
	public EnemyObject poisonedMonster;
	public float curCheckTime;
	public int damagedCount;
}
