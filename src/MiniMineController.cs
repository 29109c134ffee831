/*
 * Equips the mine weapon. Init applies the upgrade level and sizes the bomb pool and the counter
 * panel. StartWeapon takes one pooled MiniMine, places it and arms it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MiniMineController : PrimaryWeaponController {

	public int[] upgradeMaxBombCount = {3, 4, 5};

	[Header("Upgrade Power")]
	public int[] upgradeDamageArray = {11, 12, 13};

	[Space(15)]
	const float k_StartPosition = 0.1F;

	void Validate()
	{
		if (upgradeMaxBombCount.Length != upgradeDamageArray.Length) {
			Debug.LogError("Must : upgradeMaxBombCount.Length == upgradeDamageArray.Length"); return;
		}
	}
	
	
	public override void Init()
	{
		base.Init();
		
		// The upgrade tables run one step behind the count. A returned 3 gives count 2 and index
		// 1, so damage is 12 and the bomb count is four; a result of 1 or less keeps the inspector
		// defaults.
		int count = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
		
		if (count > 0) {
			
			damage = upgradeDamageArray[count - 1];
			maxBombCount = upgradeMaxBombCount[count - 1];
			m_RemainBombCount = maxBombCount;
		}

		// Runs after the upgrade step, so the pool holds the upgraded bomb count.
		Load(weaponObject, maxBombCount, true);
		m_BombList = pool.GetObjectPoolList(m_WeaponId);
		
		SceneSingleton<WeaponManager>.Instance.bombCounterPanel.Init(maxBombCount);
	}

	public override int GetUpgradeCount()
	{
		return upgradeDamageArray.Length;
	}

	public override void StartWeapon(Vector3 position)
	{
		PlayStartWeaponSound();

		// Lifts the spawn point 0.1 units above the given position.
		position += Vector3.up * k_StartPosition;

		DecreaseRemainCount();
		GameObject bomb = GetObject(m_WeaponId);
		bomb.transform.position = position;

		MiniMine miniMine = bomb.GetComponent<MiniMine>();
		miniMine.Init((int)damage, m_WeaponId);

		m_Player.SetAttackState();
	}

	public override void StopWeapon()
	{

	}
}
