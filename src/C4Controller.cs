/*
 * Controls the C4 primary weapon. It applies upgrade levels to damage, extra blast count and
 * install delay, places one pooled C4 charge per use, and detonates that charge when the weapon is
 * used again while the charge waits. The charge calls ReadyToExplosion once it is installed and
 * C4Deactived once it is cancelled or has exploded. m_HasCoolTime records whether installation
 * finished. A cancelled install therefore re-enables the button at once, while a detonation first
 * runs the cool time tracked in Update.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class C4Controller : PrimaryWeaponController
{
    /// <summary>
    /// Init reads all three upgrade arrays with the same index, so they must have equal lengths,
    /// which is what Validate checks.
    /// </summary>
    [Header("Upgrade Power")]
	public int[] upgradeDamageArray = new int[] { 16, 17, 18, 18 };

    [Header("Upgrade Range")]
    public int extraExplosionCount;
    public int[] upgradeExtraExplosionCountArray = new int[] { 1, 2, 2, 2 };

    [Header("Upgrade InstallSpeed")]
    public float installDelay = 1.5f;
	public float[] upgradeInstallDelayArray = new float[] { 1.35f, 1.2f, 1.05f, 0.9f };

	public Sprite activeButtonIconSprite;

    private C4 m_CurrentBomb;
    private float m_ElapsedCoolTime;
    private bool m_IsInCoolTime;
    private bool m_HasCoolTime;
    private float m_OriginalInstallDelay;
    private readonly float k_CoolTime;

    private float m_StartPosition = 0.1f;

    public override bool canUse
    {
        get
        {
            // Use is refused during cool time and while a charge is still installing. With no
            // active charge, use places one; with a waiting charge, use detonates it.
            if (m_IsInCoolTime)
            {
                return false;
            }

            if (isBombInstalled == false)
            {
                return true;
            }

            if (m_CurrentBomb.state == C4.State.WaitExplosion)
            {
                return true;
            }

            return false;
        }
    }

    private bool isBombInstalled
    {
        get
        {
            // Pooled charges are deactivated when they finish, so an inactive object counts as no
            // charge.
            if (m_CurrentBomb == null || m_CurrentBomb.gameObject.activeSelf == false)
            {
                return false;
            }
            return true;
        }
    }

    private void Validate()
    {
        if (upgradeDamageArray.Length != upgradeExtraExplosionCountArray.Length)
        {
            Debug.LogError("Must : upgradeDamageArray.Length == upgradeExtraExplosionCountArray.Length");
        }

        if (upgradeDamageArray.Length != upgradeInstallDelayArray.Length)
        {
            Debug.LogError("Must : upgradeDamageArray.Length == upgradeInstallDelayArray.Length");
        }
    }

    protected override void Awake()
    {
        base.Awake();

        m_OriginalInstallDelay = installDelay;
    }

    public override void Init()
    {
        base.Init();

		// The upgrade level is the next-upgrade count minus one, and level n reads array index n -
		// 1. For example, a next-upgrade count of 3 gives weaponCount 2 and index 1: damage 17,
		// two extra blasts and a 1.2 second install delay.
		int weaponCount = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
        if (weaponCount > 0)
        {
			damage = upgradeDamageArray[weaponCount - 1];
			extraExplosionCount = upgradeExtraExplosionCountArray[weaponCount - 1];
			installDelay = upgradeInstallDelayArray[weaponCount - 1];
        }
        else
        {
            // Level zero restores the install delay saved in Awake, because an earlier Init may
            // have replaced it with an upgrade value.
            installDelay = m_OriginalInstallDelay;
        }

        // Applied after the upgrade value so that the helmet adjustment works on the final delay.
        HelmetEffectManager.Instance.CalPrimaryWeaponInstallTime(ref installDelay);
		
        maxBombCount = 1;
		m_IsInCoolTime = false;

        m_BombList = pool.GetObjectPoolList(m_WeaponId);
        SceneSingleton<WeaponManager>.Instance.bombCounterPanel.Init(maxBombCount);
    }

    public override int GetUpgradeCount()
    {
        return upgradeDamageArray.Length;
    }

    public override void StartWeapon(Vector3 position)
    {
        // The charge is placed 0.1 units ahead of the player along its facing direction.
        position += m_Player.direction * m_StartPosition;

        if (isBombInstalled == false)
        {
            // Cleared here and set only by ReadyToExplosion, so the later C4Deactived knows
            // whether the install completed.
            m_HasCoolTime = false;
            DecreaseRemainCount();

            GameObject bombObj = GetObject(m_WeaponId);
            bombObj.transform.position = position;
            m_CurrentBomb = bombObj.GetComponent<C4>();
            m_CurrentBomb.Init(damage, installDelay, extraExplosionCount, m_WeaponId);

            SceneSingleton<WeaponManager>.Instance.SetPrimaryButtonIcon(activeButtonIconSprite);
            SceneSingleton<WeaponManager>.Instance.SetAttackMode(WeaponManager.AttackMode.Primary);
			
            m_Player.SetAttackState();
        }
        else
        {
            // Using the weapon again while a charge exists detonates it, by passing OnHit a
            // HitInfo built from the charge's full hp.
            m_CurrentBomb.OnHit(new HitInfo(m_CurrentBomb.hp));
        }
    }

	public override void StopWeapon()
    {
		if (isBombInstalled == false)
		{
			return;
		}
		
		// Only an install in progress is cancelled. Moving, being pulled back or being electrified
		// therefore cancels placement but leaves a planted charge in place.
		if (m_CurrentBomb.CancelInstall())
		{
			SceneSingleton<WeaponManager>.Instance.SetPlayerAndBombCollided(false);
		}
    }

	public override Color GetDisableButtonColor()
	{
		if (m_IsInCoolTime)
		{
			return Color.white;
		}
		return Color.red;
	}
    
	public override void OnPlayerMove()
	{
		StopWeapon();
	}

    public override void PullBackEvent()
    {
        StopWeapon();
    }

    public override void ElecEvent()
    {
        StopWeapon();
    }

    public override bool IsAttackMoiton()
    {
        if (isBombInstalled == false)
        {
            return false;
        }

        if (m_CurrentBomb.state == C4.State.Install)
        {
            return true;
        }

        return false;
    }

    public void C4Deactived()
    {
        SceneSingleton<WeaponManager>.Instance.SetPrimaryButtonIcon(buttonIconSprite);
        SceneSingleton<WeaponManager>.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Primary, WeaponManager.AttackMode.Idle);

        StartCoolTime();
    }

    public void ReadyToExplosion()
    {
        m_HasCoolTime = true;

        m_Player.SetIdleState();
    }

    private void Update()
    {
        if (m_IsInCoolTime == false)
        {
            return;
        }

        if (m_ElapsedCoolTime >= k_CoolTime)
        {
            FinishCoolTime();
            return;
        }

        m_ElapsedCoolTime += Time.deltaTime;
        SceneSingleton<WeaponManager>.Instance.SetPrimaryButtonIconCoolAmount(m_ElapsedCoolTime / k_CoolTime);
    }

    private void StartCoolTime()
    {
        // No cool time starts for a dead player.
        if (m_Player.IsDead())
        {
            return;
        }

        if (m_HasCoolTime)
        {
            m_IsInCoolTime = true;
            m_ElapsedCoolTime = 0f;
        }
        else
        {
            FinishCoolTime();
        }
    }

    private void FinishCoolTime()
    {
        m_HasCoolTime = false;
        m_IsInCoolTime = false;
        SceneSingleton<WeaponManager>.Instance.SetPrimaryButtonInteractable();
    }
}
