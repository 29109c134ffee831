/*
 * Runs the held-down grenade launcher: StartWeapon begins charging, Update fills a timer over
 * fireDelay seconds and fires one AutoGrenade each time it fills, and StopWeapon ends charging,
 * which ShotProjectile also calls when no shots remain. Init resets damage and delay from values
 * saved in Awake, then applies the upgrade level and helmet effects, so calling Init again does
 * not stack them. m_IsCharging is the state these methods share.
 */
using UnityEngine;

public class AutoGrenadeLauncherController : CountSecondaryWeaponController
{
    public GameObject projectileObject;
    public GameObject fireObject;
  
    [Header("Upgrade ReloadSpeed")]
    public float fireDelay = 1.5f;
    /// <summary>
    /// Read by upgrade level minus one in Init, together with upgradeFireCount and
    /// upgradeWeaponMoveSpeed, so all three need equal length.
    /// </summary>
    public float[] upgradeFireDelay = {1.25f, 1f, 0.75f, 0.75f};
    [Header("Upgrade PlayerSpeed")]
    public float weaponMoveSpeed = 0.35f;
    public float[] upgradeWeaponMoveSpeed = {0.39f, 0.44f, 0.48f, 0.55f};

    [Space(15)] 
    public float pullBackForce = 30;
    
    /// <summary>
    /// Muzzle offset from the player, used for both the grenade and the fire effect.
    /// </summary>
    private readonly Vector3 k_StartPosition = new Vector3(0.11f, 0.5f);
    
    private float m_FireDelay;
    private bool m_IsCharging;

    private int m_OriginalDamage;
    private float m_OriginalFireDelay;

    /// <summary>
    /// Warns when the upgrade arrays differ in length from upgradeFireCount, since Init reads them
    /// all at one index.
    /// </summary>
    void Validate()
    {
        if (upgradeFireCount.Length != upgradeFireDelay.Length)
            Debug.LogWarning("Must : upgradeFireCount.Length == upgradeFireDelay.Length");
        if (upgradeFireCount.Length != upgradeWeaponMoveSpeed.Length)
            Debug.LogWarning("Must : upgradeFireCount.Length == upgradeWeaponMoveSpeed.Length");
    }

    protected override void Awake()
    {
        base.Awake();
        
        m_OriginalDamage = damage;
        m_OriginalFireDelay = fireDelay;
    }

    public override void Init()
    {
        base.Init();
        
        // Example: a next-upgrade count of 3 gives upgradeCount 2 and index 1, so fireDelay 1 and
        // weaponMoveSpeed 0.44; a count of 1 or less keeps the base fireDelay.
        int upgradeCount = (int) Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;

        if (upgradeCount > 0)
        {
            maxFireCount = upgradeFireCount[upgradeCount - 1];
            m_RemainedFireCount = maxFireCount;
            fireDelay = upgradeFireDelay[upgradeCount - 1];
            weaponMoveSpeed = upgradeWeaponMoveSpeed[upgradeCount - 1];
        }
        else
            fireDelay = m_OriginalFireDelay;

        // Restoring from the Awake copy first keeps the helmet bonus from stacking over repeated
        // Init calls.
        damage = m_OriginalDamage;// 데미지 초기화
        damage = HelmetEffectManager.Instance.GetIncreasedSecondaryWeaponDamage(damage,m_WeaponId);
        HelmetEffectManager.Instance.CalSecondaryWeaponInstallTime(ref fireDelay);

        m_IsCharging = false;
        
        m_WeaponMoveSpeed = weaponMoveSpeed;

        m_Player.SetSecondaryWeaponImage(playerWeaponImage, 0);

        SetButtonInteractable();
        SetGageBar(m_RemainedFireCount, SceneSingleton<WeaponManager>.Instance.secondaryWeaponUseCountSlot);
        OnGageBar();
    }

    public override void StartWeapon(Vector3 position)
    {
        PlayStartWeaponSound();

        m_IsCharging = true;

        m_Player.LookUp();

        // Zeroing the timer means the first shot comes a full fireDelay after the weapon starts.
        m_FireDelay = 0;

        m_Player.secondaryWeaponObject.SetActive(true);
        
        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Active();
        
        SceneSingleton<WeaponManager>.Instance.SetAttackMode(WeaponManager.AttackMode.Secondary);
    }

    public override void StopWeapon()
    {
        // The guard makes repeat calls harmless, including the one made from ShotProjectile after
        // the last shot.
        if(!m_IsCharging) return;
        
        m_IsCharging = false;

        m_Player.secondaryWeaponObject.SetActive(false);
        m_Player.OnFinishAttack();
        
        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Deactive();
        
        SceneSingleton<WeaponManager>.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);
    }

    protected override void Update()
    {
        base.Update();
        
        if (!m_IsCharging)
            return;

        // The panel gets a 0..1 fill, e.g. 0.75 s into a 1.5 s delay shows 0.5.
        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.SetTimerValue(m_FireDelay / fireDelay);

        if (m_FireDelay >= fireDelay)
        {
            // A false result means the shot emptied the weapon and StopWeapon already cleared
            // m_IsCharging, so the timer is left as it is.
            if (ShotProjectile())
            {
                m_FireDelay = 0;
                PlayStartWeaponSound();
            }
        }
        else
        {
            m_FireDelay += Time.deltaTime;
        }
    }

    
    private bool ShotProjectile()
    {
        // Recoil pushes the player downward by pullBackForce on every shot.
        m_Player.AddForce(new Vector3(0, -pullBackForce));
        
        var obj = GetObject(projectileObject.name);
        
        obj.transform.position = m_Player.transform.position + k_StartPosition;

        var autoGrenade = obj.GetComponent<AutoGrenade>();
        autoGrenade.Init(damage, m_WeaponId);

        obj = GetObject(fireObject.name);

        obj.transform.position = m_Player.transform.position + k_StartPosition;

        DecreaseFireCount();

        // canUse is checked after the count drops, so the last grenade is still fired before the
        // weapon stops.
        if (!canUse)
        {
            StopWeapon();
            return false;
        }

        return true;
    }
}
