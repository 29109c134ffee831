/*
 * Handles installing claymores. A fire press starts a charge at a point in front of the player.
 * Update fills the timer panel until installDelay has passed, then a pooled Claymore is placed at
 * that point and armed. Moving, a pull-back or an electric event cancels the charge through
 * StopWeapon. Init applies the upgrade tier and the helmet adjustment to install time, damage and
 * bomb count, then preloads that many claymores and explosions.
 */
using UnityEngine;

public class ClaymoreController : PrimaryWeaponController
{
    public AudioClip plantClip;

    /// <summary>
    /// Maximum claymore count for each upgrade tier, read by the same index as the other upgrade
    /// arrays.
    /// </summary>
    public int[] upgradeMaxBombCount = new[] { 2, 2, 3 };

    [Header("Upgrade Install Speed")]
    public float installDelay = 3f;
    public float[] upgradeInstallDelayArray = new[] { 2.7f, 2.4f, 2.1f };

    [Header("Upgrade Power")]
    public int[] upgradeDamageArray = new[] { 16, 17, 18 };

    public GameObject installMachine;
    public GameObject claymoreExplosionPrefab;

    private bool m_IsCharging;
    private float m_InstallDelay;
    /// <summary>
    /// Distance in front of the player, along m_Player.direction, where the install marker and the
    /// claymore go.
    /// </summary>
    private float m_InstallPosition = 0.3f;

    /// <summary>
    /// Saved in Awake because Init overwrites installDelay. The no-upgrade branch restores it from
    /// here.
    /// </summary>
    private float m_OriginalInstallDelay;

    private void Validate()
    {
        if (upgradeMaxBombCount.Length != upgradeInstallDelayArray.Length)
            Debug.LogWarning("Must : upgradeFireCount.Length == upgradeInstallSpeed.Length");
        if (upgradeMaxBombCount.Length != upgradeDamageArray.Length)
            Debug.LogWarning("Must : upgradeFireCount.Length == upgradeDamageArray.Length");
    }

    protected override void Awake()
    {
        base.Awake();

        m_OriginalInstallDelay = installDelay;
    }

    public override void Init()
    {
        base.Init();

        // Uses the same tier mapping as the other weapons. With the defaults, tier 2 gives install
        // time 2.4, damage 17 and 2 bombs.
        int upgradeIndex = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;

        if (upgradeIndex > 0)
        {
            installDelay = upgradeInstallDelayArray[upgradeIndex - 1];
            damage = upgradeDamageArray[upgradeIndex - 1];
            maxBombCount = upgradeMaxBombCount[upgradeIndex - 1];

            // The remaining bomb count is reset here only when an upgrade tier applies.
            m_RemainBombCount = maxBombCount;
        }
        else
        {
            installDelay = m_OriginalInstallDelay;
        }

        // 헬멧 설치시간에 따른 설치 시간 소모
        HelmetEffectManager.Instance.CalPrimaryWeaponInstallTime(ref installDelay);

        // The claymore pool and the explosion pool are both sized to maxBombCount.
        Load(weaponObject, maxBombCount, true);
        SceneSingleton<ExplosionManager>.Instance.Load(claymoreExplosionPrefab, maxBombCount, true);
        m_BombList = pool.GetObjectPoolList(m_WeaponId);
        SceneSingleton<WeaponManager>.Instance.bombCounterPanel.Init(maxBombCount);

        m_IsCharging = false;
        installMachine.SetActive(false);
    }

    /// <summary>
    /// The upgrade count is the length of the damage array, which is 3 with the defaults.
    /// </summary>
    public override int GetUpgradeCount()
    {
        return upgradeDamageArray.Length;
    }

    public override void StartWeapon(Vector3 position)
    {
        // Fire presses are ignored while a charge is running.
        if (m_IsCharging)
            return;

        PlayStartWeaponSound();

        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Active();
        SceneSingleton<WeaponManager>.Instance.SetAttackMode(WeaponManager.AttackMode.Primary);

        m_Player.SetAttackState();

        installMachine.SetActive(true);
        installMachine.transform.position = m_Player.transform.position + m_Player.direction * m_InstallPosition;

        // A charge starts only when installDelay is positive, which also keeps the ratio in Update
        // from dividing by zero.
        if (installDelay > 0)
        {
            m_IsCharging = true;
            m_InstallDelay = 0;
        }
        else
        {
            StopWeapon();
        }
    }

    public override void StopWeapon()
    {
        if (m_IsCharging == false)
            return;

        m_IsCharging = false;
        installMachine.SetActive(false);
        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Deactive();

        SceneSingleton<WeaponManager>.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Primary, WeaponManager.AttackMode.Idle);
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
        return m_IsCharging;
    }

    private void Update()
    {
        if (m_IsCharging == false)
            return;

        // The panel shows progress from 0 to 1. For example, with installDelay 2.4 it shows 0.5
        // after 1.2 seconds.
        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.SetTimerValue(m_InstallDelay / installDelay);

        // The check runs before the increment, so planting happens on the first frame after the
        // elapsed time reaches the delay. StopWeapon clears the charge and the attack mode before
        // the claymore is placed.
        if (m_InstallDelay >= installDelay)
        {
            StopWeapon();
            StartClaymore();
        }
        else
        {
            m_InstallDelay += Time.deltaTime;
        }
    }

    private void StartClaymore()
    {
        m_Player.OnFinishAttack();
        DecreaseRemainCount();
        installMachine.SetActive(false);
        SoundManager.Instance.PlayEffect2(plantClip);

        // The pool is keyed by weapon id and was filled in Init. The claymore goes where the
        // install marker was placed when the charge began.
        GameObject trapPrefab = GetObject(m_WeaponId);

        trapPrefab.transform.position = installMachine.transform.position;
        Claymore trap = trapPrefab.GetComponent<Claymore>();
        trap.Init
            (
                damage,
                m_WeaponId
            );
    }
}
