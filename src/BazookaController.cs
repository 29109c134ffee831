/*
 * Drives a charge-then-fire heavy weapon. StartWeapon begins a charge, and Update advances a timer
 * each frame. Once the timer reaches fireDelay, Update ends the charge, launches one projectile
 * with its blast and muzzle effects, and spends one use. Init picks the stats for the current
 * upgrade level and applies helmet bonuses. The m_IsCharging flag is shared by StartWeapon,
 * StopWeapon and Update, and it gates all per-frame work.
 */
using UnityEngine;

public class BazookaController : CountSecondaryWeaponController {
	[Header("Upgrade Power")]
	public int[] upgradeDamageArray = new int[] { 6, 7, 8 };
	[Header("Upgrade ReloadSpeed")]
	public float fireDelay = 4.0f;
	public float[] upgradeFireDelay = new float[] { 3.5f, 3.0f, 2.5f };
	[Header("Upgrade PlayerSpeed")]
	public float weaponMoveSpeed = 0.27f;             // override param
	public float[] upgradeWeaponMoveSpeed = new float[] { 0.32f, 0.37f, 0.4f };
	[Header("Upgrade PlayerPullBack")]
	public float pullbackForce = 550.0f;
	public float[] upgradePullbackForce = new float[] { 495.0f, 450.0f, 400.0f };
	[Space(15)]
	public GameObject projectileObject;
	public GameObject blastObject;
	public GameObject fireObject;
	private float m_FireDelay;
	private bool m_IsCharging;
	private int m_OriginalDamage;
	private float m_OriginalFireDelay;

	/// <summary>
	/// Offset above the player where the projectile and muzzle effect spawn; k_BackPosition is the
	/// offset the blast effect follows.
	/// </summary>
	private readonly Vector3 k_StartPosition = new Vector3(0.2f, 0.8f, 0.0f);
	private readonly Vector3 k_BackPosition = new Vector3(0.2f, 0.2f, 0.0f);


	private void Validate() {
		if (upgradeFireCount.Length != upgradeFireDelay.Length) {
			Debug.LogWarning("Must : upgradeFireCount.Length == upgradeFireDelay.Length");
		}
		if (upgradeFireCount.Length != upgradeWeaponMoveSpeed.Length) {
			Debug.LogWarning("Must : upgradeFireCount.Length == upgradeWeaponMoveSpeed.Length");
		}
		if (upgradeFireCount.Length != upgradePullbackForce.Length) {
			Debug.LogWarning("Must : upgradeFireCount.Length == upgradePullbackForce.Length");
		}
		if (upgradeFireCount.Length != upgradeDamageArray.Length) {
			Debug.LogWarning("Must : upgradeFireCount.Length == upgradeDamageArray.Length");
		}
	}

	protected override void Awake() {
		base.Awake();

		// Keep the inspector values so Init can restore them when there is no upgrade. Init
		// overwrites damage and fireDelay with helmet-adjusted values, and restoring first stops a
		// later Init from stacking the bonus on an earlier one.
		m_OriginalDamage = damage;
		m_OriginalFireDelay = fireDelay;
	}

	public override void Init() {
		base.Init();

		// Example: if the next upgrade count is 3, weaponLevel is 2 and index 1 is used, giving
		// damage 7, fireDelay 3.0, move speed 0.37 and pullback 450 with the default tables. A
		// level of 0 or less keeps the base stats.
		int weaponLevel = (int) Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
		if (weaponLevel > 0) {
			maxFireCount = upgradeFireCount[weaponLevel - 1];
			m_RemainedFireCount = maxFireCount;
			fireDelay = upgradeFireDelay[weaponLevel - 1];
			weaponMoveSpeed = upgradeWeaponMoveSpeed[weaponLevel - 1];
			pullbackForce = upgradePullbackForce[weaponLevel - 1];
			damage = upgradeDamageArray[weaponLevel - 1];
		} else {
			damage = m_OriginalDamage;
			fireDelay = m_OriginalFireDelay;
		}
		// Helmet bonuses are applied after either branch; fireDelay is changed in place through
		// ref.
		damage = HelmetEffectManager.Instance.GetIncreasedSecondaryWeaponDamage(damage, m_WeaponId);
		HelmetEffectManager.Instance.CalSecondaryWeaponInstallTime(ref fireDelay);

		m_IsCharging = false;
		m_WeaponMoveSpeed = weaponMoveSpeed;

		m_Player.SetSecondaryWeaponImage(playerWeaponImage, 1);

		SetButtonInteractable();
		SetGageBar(m_RemainedFireCount, WeaponManager.Instance.secondaryWeaponUseCountSlot);
		OnGageBar();
	}

	public override void StartWeapon(Vector3 position) {
		PlayStartWeaponSound();

		m_IsCharging = true;
		m_Player.LookUp();

		// The charge timer restarts from zero on every start; Update counts it up to fireDelay.
		m_FireDelay = 0.0f;

		m_Player.secondaryWeaponObject.SetActive(true);

		WeaponManager.Instance.weaponTimerPanel.Active();
		WeaponManager.Instance.SetAttackMode(WeaponManager.AttackMode.Secondary);
	}

	public override void StopWeapon() {
		// Only acts while charging, so repeated or stray calls do not stop sounds, hide the weapon
		// or change attack mode a second time.
		if (m_IsCharging == false) {
			return;
		}
		SoundManager.Instance.StopEffect2();
		m_IsCharging = false;
		m_Player.secondaryWeaponObject.SetActive(false);
		m_Player.OnFinishAttack();

		WeaponManager.Instance.weaponTimerPanel.Deactive();

		WeaponManager.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);
	}

	protected override void Update() {
		base.Update();

		if (m_IsCharging == false) {
			return;
		}

		// Charge progress is shown as a fraction that runs from 0 up to 1 at fireDelay; for
		// example, 2 seconds into a 4-second delay shows 0.5.
		WeaponManager.Instance.weaponTimerPanel.SetTimerValue(m_FireDelay / fireDelay);
		if (m_FireDelay >= fireDelay) {
			// StopWeapon clears m_IsCharging, so this branch runs once per charge; the use is
			// spent only after the shot is launched.
			StopWeapon();
			ShotProjectile();

			DecreaseFireCount();
		} else {
			// Time is added after the comparison, so the shot comes on the first frame after the
			// total reaches fireDelay.
			m_FireDelay += Time.deltaTime;
		}
	}

	private void ShotProjectile() {
		// Negative y pushes the player down, against the upward shot.
		m_Player.AddForce(new Vector3(0, -pullbackForce));

		// Objects are fetched by prefab name, and the projectile receives the current damage and
		// weapon id.
		GameObject weaponObject = GetObject(projectileObject.name);
		weaponObject.transform.position = m_Player.transform.position + k_StartPosition;
		Bazooka bazooka = weaponObject.GetComponent<Bazooka>();
		bazooka.Init(damage, m_WeaponId);

		weaponObject = GetObject(blastObject.name);
		// The blast effect follows the player at the back offset, while the muzzle effect is only
		// placed once at the spawn point.
		weaponObject.GetComponent<FollowObject>().Init(m_Player.transform, k_BackPosition);

		weaponObject = GetObject(fireObject.name);
		weaponObject.transform.position = m_Player.transform.position + k_StartPosition;
	}
}
