/*
 * A secondary weapon with a limited shot count. While it charges it fills a timer panel, and each
 * time the timer reaches fireDelay it fires a fan of JetSkiGrenade projectiles above the player,
 * spawns a fire effect and pushes the player downward. Awake keeps the inspector damage and delay,
 * so each Init starts from them before applying helmet bonuses rather than stacking bonuses on
 * earlier results. StartWeapon begins charging; StopWeapon ends it and is also called once the
 * shots run out.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class JetSkiMultiLauncherController : CountSecondaryWeaponController
{
    #region Public Field

    #region berfore
    public GameObject projectileObject;
	public GameObject fireObject;

	[Header("Upgrade ReloadSpeed")]
	public float fireDelay = 1.5f;

	[Header("Upgrade PlayerSpeed")]
	public float weaponMoveSpeed = 1.0f;

	[Space (15f)]
	public float pullBackForce = 30f;
	public float projectileRange = 90f;
	public int projectileCount = 4;
	#endregion

	#endregion

	#region Private Field

	private float m_FireDelay;
	private bool m_IsCharging;
	private int m_OriginalDamage;

    private float m_OriginalFireDelay;

	private readonly Vector3 k_StartPosition = new Vector3(0f, 0.3f);
    #endregion

    #region MonoBehaviour Method
    #region berfore
    private void OnValidate()
	{
		// The fan step divides projectileRange by projectileCount - 1, so a single projectile
		// leaves no spacing to compute. A range above 180 tilts the outer shots below horizontal.
		if (projectileCount <= 1)
		{
			Debug.LogWarning("Must projectileCount > 1");
		}

		if (projectileRange > 180f)
		{
			Debug.LogWarning("Must projectileRange <= 180.0f");
		}
	}
	#endregion

	protected override void Awake()
	{
		base.Awake ();

		m_OriginalDamage = damage;
		m_OriginalFireDelay = fireDelay;
	}

    #endregion

    #region abstrct Method

    #region before
    public override void Init()
	{
		base.Init();

		damage = m_OriginalDamage;
		fireDelay = m_OriginalFireDelay;

		damage = HelmetEffectManager.Instance.GetIncreasedSecondaryWeaponDamage(damage, m_WeaponId);
		HelmetEffectManager.Instance.CalSecondaryWeaponInstallTime (ref fireDelay);

		m_IsCharging = false;
		m_WeaponMoveSpeed = weaponMoveSpeed;

		m_Player.SetSecondaryWeaponImage(playerWeaponImage, 0);

		SetButtonInteractable();
		SetGageBar(m_RemainedFireCount, WeaponManager.Instance.secondaryWeaponUseCountSlot);
		OnGageBar ();
	}

	public override void StartWeapon(Vector3 position)
	{
		PlayStartWeaponSound();
		m_IsCharging = true;
		m_Player.LookUp();
		// Starting the timer at zero means the first volley waits a full fireDelay.
		m_FireDelay = 0.0f;
		m_Player.secondaryWeaponObject.SetActive(true);
		SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Active ();
		SceneSingleton<WeaponManager>.Instance.SetAttackMode(WeaponManager.AttackMode.Secondary);
	}

	public override void StopWeapon()
	{
		if (!m_IsCharging)
		{
			return;
		}

		m_IsCharging = false;
		m_Player.secondaryWeaponObject.SetActive(false);
		m_Player.OnFinishAttack();
		SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Deactive ();
		SceneSingleton<WeaponManager>.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);
	}

	protected override void Update()
	{
		base.Update();

		if (!m_IsCharging)
		{
			return;
		}

		SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.SetTimerValue (m_FireDelay / fireDelay);

		// The timer advances only in the else branch, so on a firing frame the panel shows a full
		// bar. If ShotProjectile returns false, the weapon has already been stopped.
		if (m_FireDelay >= fireDelay)
		{
			if (ShotProjectile())
			{
				m_FireDelay = 0.0f;
				PlayStartWeaponSound();
			}
		}
		else
		{
			m_FireDelay += Time.deltaTime;
		}
	}
    #endregion

    #endregion

    #region Private Method
    #region berfore
    private bool ShotProjectile()
	{
		m_Player.AddForce(new Vector3(0.0f, -pullBackForce));

		GameObject projectile;
		JetSkiGrenade jetSkiGrenade;
		// Centres the fan on 90°, straight up: with range 90 and count 4 the start is 45 and the
		// step 30, giving 45, 75, 105 and 135.
		float startAngle = 90.0f - projectileRange * 0.5f;

		for (int i = 0; i < projectileCount; i++)
		{
			projectile = GetObject(projectileObject.name);
			projectile.transform.position = m_Player.transform.position + k_StartPosition;
			jetSkiGrenade = projectile.GetComponent<JetSkiGrenade>();
			jetSkiGrenade.Init(damage, m_WeaponId, startAngle + i * (projectileRange / (projectileCount - 1)));
		}

		projectile = GetObject(fireObject.name);
		projectile.transform.position = m_Player.transform.position + k_StartPosition;

		DecreaseFireCount();
		if (!canUse)
		{
			StopWeapon();
			return false;
		}

		return true;
	}
	#endregion
	#endregion
}
