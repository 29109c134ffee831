/*
 * Equips the molotov weapon. Init maps the upgrade level onto direct damage, burn damage, bomb
 * count, flare radius, flare count and duration. It then sizes the pools for bombs, big flares and
 * small flares. StartWeapon takes a pooled Molotov, places it slightly above the given position
 * and hands it all of these values.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MolotovController : PrimaryWeaponController {

	[Space(25)]
	public GameObject flareBigExplosionObject;
	public GameObject flareSmallExplosionObject;

	public int[] upgradeMaxBombCount = {2, 3, 4, 4, 4};

	[Header("Upgrade Power")]
	public int[] upgradeDamageArray = {7, 8, 9, 10, 11};

	[Space(15)]
	public int damageContinuous = 3;
	public int[] upgradeDamageContinuousArray = {3, 4, 5, 6, 7};
	
	[Header("Upgrade Range")]
	public float explosionRadius = 0.5F;
	public float[] upgradeRange_ExplosionRadiusArray = {0.8F, 0.9F, 1F, 1.1F, 1.2F};
	
	[Space(15)]
	public int explosionCount = 5;
	public int[] upgradeRange_ExplosionCountArray = {6, 7, 8, 9, 10};

	[Header("Upgrade Duration Time")]
	public float durationTime = 4.0F;
	public float[] durationTimeArray = {6F, 8F, 10F, 12F, 12F};

	const float k_StartPosition = 0.1F;

	/// <summary>
	/// Compares each upgrade array's length with upgradeMaxBombCount and logs a warning for each
	/// mismatch.
	/// </summary>
	void Validate()
	{
		if (upgradeMaxBombCount.Length != upgradeDamageArray.Length) {
			Debug.LogWarning("Must : upgradeDamageArray.Length == upgradeDamageContinuousArray.Length");
		}
		
		if (upgradeMaxBombCount.Length != upgradeDamageContinuousArray.Length) {
			Debug.LogWarning("Must : upgradeRange_ExplosionRadiusArray.Length == upgradeDamageContinuousArray.Length");
		}

		if (upgradeMaxBombCount.Length != upgradeRange_ExplosionRadiusArray.Length) {
			Debug.LogWarning("Must : upgradeRange_ExplosionRadiusArray.Length == upgradeRange_ExplosionRadiusArray.Length");
		}

		if (upgradeMaxBombCount.Length != upgradeRange_ExplosionCountArray.Length) {
			Debug.LogWarning("Must : upgradeRange_ExplosionRadiusArray.Length == upgradeRange_ExplosionCountArray.Length");
		}

		if (upgradeMaxBombCount.Length != durationTimeArray.Length) {
			Debug.LogWarning("Must : upgradeRange_ExplosionRadiusArray.Length == durationTimeArray.Length");
		}
	}


	public override void Init()
	{
		base.Init();
		
		// The tables run one step behind the count. A returned 2 gives count 1 and index 0: damage
		// 7, burn 3, two bombs, radius 0.8, six flares and 6 s. A count of 0 keeps the inspector
		// fields.
		int count = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
		
		if (count > 0) {
			
			damage = upgradeDamageArray[count - 1];
			damageContinuous = upgradeDamageContinuousArray[count - 1];
			maxBombCount = upgradeMaxBombCount[count - 1];
			// Refills the remaining bombs to the upgraded maximum.
			m_RemainBombCount = maxBombCount;
			explosionRadius = upgradeRange_ExplosionRadiusArray[count - 1];
			explosionCount = upgradeRange_ExplosionCountArray[count - 1];
			durationTime = durationTimeArray[count - 1];
		}


		// Pools are sized only after the upgrade values are set, so they match the upgraded
		// counts.
		Load(weaponObject, maxBombCount, true);
		SceneSingleton<ExplosionManager>.Instance.Load(flareBigExplosionObject, maxBombCount, true);
		// Enough small flares for every bomb to explode at once; two bombs with six flares each
		// need 12.
		SceneSingleton<ExplosionManager>.Instance.Load(flareSmallExplosionObject, maxBombCount * explosionCount, true);

		m_BombList = pool.GetObjectPoolList(m_WeaponId);
		
		SceneSingleton<WeaponManager>.Instance.bombCounterPanel.Init(maxBombCount);
	}



	public override int GetUpgradeCount()
	{
		// The number of levels is the length of the damage table.
		return upgradeDamageArray.Length;
	}

	public override void StartWeapon(Vector3 position)
	{
		PlayStartWeaponSound();

		position += Vector3.up * k_StartPosition;

		DecreaseRemainCount();
		GameObject bomb = GetObject(m_WeaponId);
		bomb.transform.position = position;

		Molotov molotov = bomb.GetComponent<Molotov>();
		// damage is cast to int here; the flare values pass through unchanged.
		molotov.Init((int)damage, damageContinuous, explosionRadius, explosionCount, durationTime, m_WeaponId);
		
		m_Player.SetAttackState();
	}

	public override void StopWeapon()
	{
		
	}
}
