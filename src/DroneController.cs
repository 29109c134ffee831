/*
 * Drives a secondary weapon that launches drones from a limited fire count, optionally after a
 * charge-up delay. Init recomputes damage, reload speed and fire count from the weapon's upgrade
 * level and helmet bonus, so it relies on Awake having captured the base values first. StartWeapon
 * either launches at once or starts charging. Update advances the charge and launches when it
 * completes, and StopWeapon cancels it. A live-drone count, raised per launch and lowered by
 * DeactivedDron, keeps the flight loop sound playing while any drone remains.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class DroneController : CountSecondaryWeaponController
{
    [Header("Upgrade Reload Speed")] 
    public float bombReloadSpeed = 0.4f;
    public float[] upgradeReloadSpeedArray = new float[] {0.56f, 0.52f, 0.48f};

    [Header("Upgrade Power")]
    public int[] upgradeDamageArray = new int[] { 6, 7, 8 };

    public AudioClip flyLoopClip;
    public float fireDelay = 2f;
    public float weaponMoveSpeed = 0.3f;
    [Space(15)] 
    public GameObject droneObject;

    /// <summary>
    /// Seconds accumulated while charging; Update compares it with fireDelay.
    /// </summary>
    private float m_FireDelay;
    private bool m_IsCharging;
    private float installPosition = 0.2f;
    private int m_LiveDronCount;

    private int m_OriginalDamage;
    private float m_OriginalFireDelay;

    private void Validate()
    {
        if (upgradeFireCount.Length != upgradeReloadSpeedArray.Length)
            Debug.LogWarning("Must : upgradeFireCount.Length == upgradeReloadSpeedArray.Length");
        if (upgradeFireCount.Length != upgradeDamageArray.Length)
            Debug.LogWarning("Must : upgradeFireCount.Length == upgradeDamageArray.Length");
    }

    protected override void Awake()
    {
        base.Awake();

        // Base inspector values, kept so Init can restore them before the helmet adjustment and
        // the bonus does not stack across repeated Init calls.
        m_OriginalDamage = damage;
        m_OriginalFireDelay = fireDelay;
    }

    public override void Init()
    {
        base.Init();

        // The next upgrade count minus one is the current level, and level 0 keeps base stats. For
        // example, a next count of 3 gives level 2 and index 1, so damage becomes 7 and reload
        // speed 0.52.
        int upgradeCount = (int) Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
        if (upgradeCount > 0)
        {
            maxFireCount = upgradeFireCount[upgradeCount - 1];
            m_RemainedFireCount = maxFireCount;
            bombReloadSpeed = upgradeReloadSpeedArray[upgradeCount - 1];
            damage = upgradeDamageArray[upgradeCount - 1];
        }
        else
        {
            damage = m_OriginalDamage;
        }
        // Reset from the stored base before the helmet call adjusts it by reference.
        fireDelay = m_OriginalFireDelay;
        
        damage = HelmetEffectManager.Instance.GetIncreasedSecondaryWeaponDamage(damage, m_WeaponId);
        HelmetEffectManager.Instance.CalSecondaryWeaponInstallTime(ref fireDelay);

        m_IsCharging = false;
        m_WeaponMoveSpeed = weaponMoveSpeed;
        m_LiveDronCount = 0;

        SetButtonInteractable();
        SetGageBar((int)m_RemainedFireCount, WeaponManager.Instance.secondaryWeaponUseCountSlot);
        OnGageBar();
    }

    public override void StartWeapon(Vector3 position)
    {
        PlayStartWeaponSound();

        m_Player.LookUp();
        if (fireDelay > 0f)
        {
            m_IsCharging = true;
            m_FireDelay = 0f;
            WeaponManager.Instance.weaponTimerPanel.Active();
            WeaponManager.Instance.SetAttackMode(WeaponManager.AttackMode.Secondary);
        }
        else
        {
            m_Player.SetAttackState();
            FireDrone();
        }
    }

    public override void StopWeapon()
    {
        // Ignored unless charging, so a release after an instant launch leaves the attack state
        // and sounds alone.
        if (!m_IsCharging) return;
        SoundManager.Instance.StopEffect2();
        m_IsCharging = false;
        m_Player.OnFinishAttack();
        WeaponManager.Instance.weaponTimerPanel.Deactive();
        WeaponManager.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);
    }

    protected override void Update()
    {
        base.Update();

        if (!m_IsCharging) return;

        // Fraction of the charge done, shown on the timer panel. fireDelay is positive here
        // because charging only starts when it is.
        WeaponManager.Instance.weaponTimerPanel.SetTimerValue(m_FireDelay / fireDelay);

        if (m_FireDelay >= fireDelay)
        {
            // StopWeapon runs while m_IsCharging is still true, so it clears the charge state,
            // timer panel and attack mode before the drone is launched.
            StopWeapon();
            FireDrone();
        }
        else
        {
            m_FireDelay += Time.deltaTime;
        }
    }

    private void FireDrone()
    {
        SoundManager.Instance.PlayEffect2Loop(flyLoopClip);

        GameObject drone = GetObject(droneObject.name);
        // The drone spawns 0.2 units ahead of the player along its facing direction.
        drone.transform.position = m_Player.transform.position + m_Player.direction * installPosition;
        Drone droneBehaviour = drone.GetComponent<Drone>();
        droneBehaviour.Init((int)damage, bombReloadSpeed, m_WeaponId, this);
        m_LiveDronCount++;
        DecreaseFireCount();
    }

    public override bool IsAttackMoiton()
    {
        return m_IsCharging;
    }

    public void DeactivedDron()
    {
        // When the last live drone reports back, the shared flight loop sound is stopped.
        m_LiveDronCount--;
        if (m_LiveDronCount <= 0)
        {
            SoundManager.Instance.StopEffect2Loop();
        }
    }
}
