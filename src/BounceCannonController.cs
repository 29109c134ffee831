/*
 * Drives a charge-then-fire weapon that releases a fan of bouncing projectiles. StartWeapon starts
 * the charge and shows a ready effect that follows the player. Update fills the timer panel and,
 * once fireDelay has passed, ends the charge, fires, and spends one use. Init picks stats for the
 * current upgrade level, including how many wall contacts each projectile gets, and applies helmet
 * bonuses. The m_IsCharging flag ties StartWeapon, StopWeapon and Update together.
 */
using UnityEngine;

public class BounceCannonController : CountSecondaryWeaponController {
	public AudioClip fireClip;
	[Header("Upgrade Power")]
	public int[] upgradeDamageArray = new int[] { 6, 7, 8 };
	[Header("Upgrade ReloadSpeed")]
	public float fireDelay = 4.0f;
	public float[] upgradeFireDelay = new float[] { 3.5f, 3.0f, 2.5f };
	[Header("Upgrade Bounce Count")]
	public int bounceCount = 3;
	public int[] upgradeBounceCount = new int[] { 3, 4, 4 };
	public float bulletSpeed = 10;
	public float weaponMoveSpeed = 0.27f;             // override param
	public float pullbackForce = 550;
	/// <summary>
	/// Number of projectiles per shot, and the angle in degrees between neighbouring projectiles.
	/// </summary>
	public int fireCountAtOnce = 5;
	public float fireAngleGap = 15;

	[Space(15)]
	public GameObject projectileObject;
	public FollowObject readyEffectObject;
	public GameObject blastObject;
	public GameObject fireObject;
	private float m_FireDelay;
	private bool m_IsCharging;
	private int m_BounceCount;
	private int m_OriginalDamage;
	private float m_OriginalFireDelay;


	private readonly Vector3 k_StartPosition = new Vector3(0.2f, 0.8f, 0.0f);
	private readonly Vector3 k_BackPosition = new Vector3(0.2f, 0.2f, 0.0f);


	private void Validate() {
		if (upgradeFireCount.Length != upgradeFireDelay.Length) {
			Debug.LogWarning("Must : upgradeFireCount.Length == upgradeFireDelay.Length");
		}
		if (upgradeFireCount.Length != upgradeBounceCount.Length) {
			Debug.LogWarning("Must : upgradeFireCount.Length == upgradeBounceCount.Length");
		}
		if (upgradeFireCount.Length != upgradeDamageArray.Length) {
			Debug.LogWarning("Must : upgradeFireCount.Length == upgradeDamageArray.Length");
		}
	}

	protected override void Awake() {
		base.Awake();

		// Keep the inspector values so that Init, when there is no upgrade, starts from them
		// rather than from an earlier helmet-adjusted result.
		m_OriginalDamage = damage;
		m_OriginalFireDelay = fireDelay;
	}

	public override void Init() {
		base.Init();

		// Example: a next upgrade count of 2 gives weaponLevel 1 and index 0, so damage 6,
		// fireDelay 3.5 and bounceCount 3 with the default tables.
		int weaponLevel = (int) Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
		if (weaponLevel > 0) {
			maxFireCount = upgradeFireCount[weaponLevel - 1];
			m_RemainedFireCount = maxFireCount;
			fireDelay = upgradeFireDelay[weaponLevel - 1];

			damage = upgradeDamageArray[weaponLevel - 1];
			bounceCount = upgradeBounceCount[weaponLevel - 1];
		} else {
			damage = m_OriginalDamage;
			fireDelay = m_OriginalFireDelay;
		}
		// Helmet bonuses apply after either branch; fireDelay is adjusted in place.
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

		m_FireDelay = 0.0f;

		// The ready effect follows the player from its origin during the charge and is hidden
		// again in StopWeapon.
		readyEffectObject.Init(m_Player.transform, Vector3.zero);
		readyEffectObject.gameObject.SetActive(true);

		m_Player.secondaryWeaponObject.SetActive(true);

		WeaponManager.Instance.weaponTimerPanel.Active();
		WeaponManager.Instance.SetAttackMode(WeaponManager.AttackMode.Secondary);
	}

	public override void StopWeapon() {
		// Only acts while charging, so a second call does nothing.
		if (m_IsCharging == false) {
			return;
		}
		SoundManager.Instance.StopEffect2();
		m_IsCharging = false;
		m_Player.secondaryWeaponObject.SetActive(false);

		readyEffectObject.gameObject.SetActive(false);
		m_Player.OnFinishAttack();

		WeaponManager.Instance.weaponTimerPanel.Deactive();

		WeaponManager.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);
	}

	protected override void Update() {
		base.Update();

		if (m_IsCharging == false) {
			return;
		}

		// Progress runs from 0 to 1 as m_FireDelay approaches fireDelay.
		WeaponManager.Instance.weaponTimerPanel.SetTimerValue(m_FireDelay / fireDelay);
		if (m_FireDelay >= fireDelay) {
			// Clearing the charge here makes the shot happen once per charge, before the use is
			// spent.
			StopWeapon();
			ShotProjectile();

			DecreaseFireCount();
		} else {
			m_FireDelay += Time.deltaTime;
		}
	}

	private void ShotProjectile() {
		m_Player.AddForce(new Vector3(0, -pullbackForce));

		// Start so the fan is centred on 90 degrees: with 5 projectiles 15 degrees apart it starts
		// at 60 and fires at 60, 75, 90, 105 and 120.
		float angle = 90 - (fireCountAtOnce - 1) * fireAngleGap * 0.5f;
		for (int i = 0; i < fireCountAtOnce; ++i) {
			GameObject weaponObject = GetObject(projectileObject.name);
			weaponObject.transform.position = m_Player.transform.position + k_StartPosition;
			BounceCannon bounceCannon = weaponObject.GetComponent<BounceCannon>();
			// Pre-incrementing the shared counter gives each projectile its own bomb id, and
			// passing the pool lets each projectile fetch its trail pieces from it.
			bounceCannon.Init(angle, damage, bulletSpeed, m_WeaponId, ++WeaponManager.secondaryBombId, bounceCount, pool);

			angle += fireAngleGap;
		}

		// The blast effect follows the player at the back offset, the muzzle effect is placed once
		// at the spawn point, and the fire clip plays after the whole fan is out.
		GameObject weaponObjecEx = GetObject(blastObject.name);
		weaponObjecEx.GetComponent<FollowObject>().Init(m_Player.transform, k_BackPosition);

		weaponObjecEx = GetObject(fireObject.name);
		weaponObjecEx.transform.position = m_Player.transform.position + k_StartPosition;

		SoundManager.Instance.PlayEffect2(fireClip);
	}
}
