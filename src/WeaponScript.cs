/*
 * Defines three secondary weapons that share one lifecycle. Awake saves the base stats. Init picks
 * upgrade values from Global's next-upgrade count and applies helmet bonuses. StartWeapon begins
 * an attack, Update advances per-frame timers, and StopWeapon ends it. The machine gun spends fuel
 * while held, firing a bullet every fireInterval. The pitching machine walks through install, fire
 * and complete states, firing PitchingMachineBomb objects until canUse turns false. The rocket
 * launcher charges for fireDelay, then launches every rocket at once toward an aim marker and
 * pushes the player back.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
#region MachineGunController 

public class MachineGunController : FuelSecondaryWeaponController
{
    public AudioClip fireLoopClip; // 발사 루프 클립
    public AudioClip fireFinishClip; // 발사 종료 클립
    /// <summary>
    /// Seconds between bullets; also the amount of fuel each bullet spends through DecreaseFuel.
    /// </summary>
    public float fireInterval = 0.15f; // 발사속도

    public GameObject bulletObject; // 총알 클론 오브젝트
    public GameObject fireEffectObject; // 발사 이펙트 오브젝트

    float m_FireTimer = 0.0f; // 발사 타이머
    /// <summary>
    /// Damage before any upgrade, captured in Awake so Init can restore it when there is no
    /// upgrade.
    /// </summary>
    int m_OriginalDamage;

    public float weaponMoveSpeed = 1.5f;
    [Header("Upgrade Power")]
    public float bulletSpeed = 10.0f; // 총알 속도
    public int[] upgradeDamageArray = { 2, 3, 3 }; // 업그레이드 공격력

    [Space(15)]
    Vector3
        m_StartPosition = new Vector3(0.095f, 0.87F, 0), // 총알 시작 위치
        m_FireEffectPosition = new Vector3(0.095f, 0.83f, 0); // 총구 화염 위치

    /// <summary>
    /// Init reads upgradeDamageArray and upgradeDurationArray with the same index, so their lengths
    /// must match; a mismatch only logs a warning.
    /// </summary>
    void Validate()
    {
        if (upgradeDamageArray.Length != upgradeDurationArray.Length)
        {
            Debug.LogWarning("Must : upgradeDamageArray.Length == upgradeDurationArray.Length");
        }
    }

    protected override void Awake()
    {
        base.Awake();

        m_OriginalDamage = damage;
    }
    public override void Init()
    {
        base.Init();

        // The upgrade index is the next-upgrade count minus one. For example, a count of 3 gives 2
        // and reads element 1 of each array (damage 3 with the defaults). A count of 1 or less
        // keeps the base damage.
        int upgraderCount = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
        if (upgraderCount > 0)
        {
            damage = (ObscuredInt)upgradeDamageArray[upgraderCount - 1];
            fuel = upgradeDurationArray[upgraderCount - 1];
        }
        else
        {
            damage = (ObscuredInt)m_OriginalDamage;
        }


        // The helmet bonus is applied after the upgrade choice, so it works on the upgraded value.
        damage = (ObscuredInt)HelmetEffectManager.Instance.GetIncreasedSecondaryWeaponDamage(damage, m_WeaponId);
        fireEffectObject.SetActive(false);
        // Working fuel is refilled from fuel on each Init, including any upgraded duration chosen
        // above.
        m_Fuel = (ObscuredFloat)fuel;
        m_IsFire = false;
        m_FireTimer = 0.0f;
        m_WeaponMoveSpeed = weaponMoveSpeed;

        m_Player.SetSecondaryWeaponImage(playerWeaponImage, 0);

        SetButtonInteractable();
        SetGageBar(m_Fuel, SceneSingleton<WeaponManager>.Instance.secondaryWeaponUseCountGage);
    }

    public override void StartWeapon(Vector3 position)
    {
        m_IsFire = true;
        OnGageBar();

        m_Player.LookUp();
        // Starting the timer at exactly fireInterval does not pass the strict > test, so the first
        // bullet comes one frame later, after deltaTime is added.
        m_FireTimer = fireInterval;
        m_Player.secondaryWeaponObject.SetActive(true);
        fireEffectObject.SetActive(true);

        SceneSingleton<WeaponManager>.Instance.SetAttackMode(WeaponManager.AttackMode.Secondary);

        SoundManager.Instance.PlayEffect2Loop(fireLoopClip);
    }
    public override void StopWeapon()
    {
        // The guard makes repeated stops do nothing, so sounds and UI are reset once per attack.
        if (false == m_IsFire)
        {
            return;
        }


        m_IsFire = false;
        OffGageBar();
        SetButtonInteractable();
        fireEffectObject.SetActive(false);
        m_Player.LookUp();
        m_Player.secondaryWeaponObject.SetActive(false);
        m_Player.OnFinishAttack();

        SceneSingleton<WeaponManager>.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);

        SoundManager.Instance.StopEffect2();
        SoundManager.Instance.PlayEffect2(fireFinishClip);
    }

    void StartFire()
    {
        // Each bullet takes a new id from the shared static counter, so every bullet gets its own
        // id.
        WeaponManager.secondaryBombId++;
        GameObject gameObject = GetObject(bulletObject.name);
        gameObject.transform.position = m_Player.transform.position + m_StartPosition;
        MachineGunBullet machineGunBullet = gameObject.GetComponent<MachineGunBullet>();
        machineGunBullet.Init(damage, bulletSpeed, WeaponManager.secondaryBombId, m_WeaponId);
    }
    protected override void Update()
    {
        base.Update();

        if (false == m_IsFire)
        {
            return;
        }

        // 발사 시작
        if (m_FireTimer > fireInterval)
        {
            // Subtracting rather than zeroing keeps the leftover time. At most one bullet fires
            // per frame, so a long frame carries its surplus into later frames.
            m_FireTimer -= fireInterval;

            StartFire();

            DecreaseFuel(fireInterval);

            // Once canUse turns false after spending fuel, control goes to the player's
            // StartSecondaryWeapon.
            if (false == canUse)
            {
                m_Player.StartSecondaryWeapon();
            }
        }
        else
        {
            m_FireTimer += Time.deltaTime;
        }

        // The muzzle flash is moved on every firing frame so it follows the player.
        fireEffectObject.transform.position = m_Player.transform.position + m_FireEffectPosition;
    }
}

#endregion

#region PitchingMachineController

public class PitchingMachineController : FuelSecondaryWeaponController
{
    // Pitching Machine State
    enum State
    {
        /// <summary>
        /// Normal cycle: BeforeIntall goes to Install on StartWeapon, then to Fire after
        /// installSpeed seconds, then to FireComplete when canUse turns false. StopWeapon only
        /// returns Install to BeforeIntall, while Init or RevivePlayer resets any state to
        /// BeforeIntall.
        /// </summary>
        BeforeIntall, Install, Fire, FireComplete
    }

    [Header("Upgrade Bomb Move Speed")]
    public float bombRange = 10; // 던지는 범위
    public float[] upgradeBombRange = { 12, 14, 16, 18 }; // 업그레이드 던지는 범위
    [Header("Upgrade Install Speed")]
    public float installSpeed = 3; // 설치 속도
    public float[] upgradeInstallSpeed = { 2.7f, 2.4f, 2.1f, 1.8f }; // 업그레이드 설치 속도
    [Header("Upgrade Reload Speed")]
    public float reloadSpeed = 1.5f; // 폭탄 속도
    public float[] upgradeReloadSpeed = { 1.3f, 1.2f, 1.0f, 0.8f }; // 업그레이드 폭탄 속도
    [Header("Upgrade Power")]
    public int[] upgradeDamageArray = { 5, 6, 7, 8 }; // 업그레이드 공격력

    public AudioClip finishClip; // 공격 종료 클립
    public AudioClip plantClip; // 설치 클립
    public Transform explosionPosition; // 설치 후 폭파 위치

    public GameObject bombObject; // 폭탄 클론 오브젝트
    public Animator machineAnimator; // 머신 에니메이션 
    public GameObject installMachine; // 설치 머신
    public GameObject fireEffect; // 발사 이펙트

    public SortingOrderOnce[] sortingOrderArray; // 레이어 오버랩 동일 문제 해결

    /// <summary>
    /// Distance along the player's facing direction at which the machine is placed while
    /// installing.
    /// </summary>
    float m_InstallPosition = 0.3f; // 설치 위치
    readonly Vector3 k_StartPosition = new Vector3(0, 0.5F); // 폭탄 시작 위치
    
    /// <summary>
    /// Only BeforeIntall leaves the weapon button interactable (see SetButtonInteractable).
    /// </summary>
    State m_State; // Pitching Machine State
    float m_InstallTime; // 설치 타이머
    float m_ReloadTime; // 폭탄 장전 타이머

    int m_OriginalDamage; // 기본 공격력 (업그레이드 전)
    float m_OriginalInstallSpeed; // 기본 설치 속도 (업그레이드 전)

    /// <summary>
    /// All four upgrade arrays are read with the same index in Init, so their lengths must match;
    /// mismatches only log warnings.
    /// </summary>
    void Validate()
    {
        if (upgradeBombRange.Length != upgradeInstallSpeed.Length)
        {
            Debug.LogWarning("Must : upgradeBombRange.Length == upgradeInstallSpeed.Length");
        }
        if (upgradeBombRange.Length != upgradeReloadSpeed.Length)
        {
            Debug.LogWarning("Must : upgradeBombRange.Length == upgradeReloadSpeed.Length");
        }
        if (upgradeBombRange.Length != upgradeDamageArray.Length)
        {
            Debug.LogWarning("Must : upgradeBombRange.Length == upgradeDamageArray.Length");
        }
    }
    protected override void Awake()
    {
        base.Awake();

        m_OriginalDamage = damage;
        m_OriginalInstallSpeed = installSpeed;
    }
    public override void Init()
    {
        base.Init();
        // For example, a next-upgrade count of 3 gives index 1: range 14, install time 2.4 s,
        // reload 1.2 s and damage 6 with the defaults.
        int upgraderCount = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
        if (upgraderCount > 0)
        {
            bombRange = upgradeBombRange[upgraderCount - 1];
            installSpeed = upgradeInstallSpeed[upgraderCount - 1];
            reloadSpeed = upgradeReloadSpeed[upgraderCount - 1];
            damage = (ObscuredInt)upgradeDamageArray[upgraderCount - 1];
        }
        else
        {
            damage = (ObscuredInt)m_OriginalDamage;
            installSpeed = m_OriginalInstallSpeed;
        }

        damage = (ObscuredInt)HelmetEffectManager.Instance.GetIncreasedSecondaryWeaponDamage(damage, m_WeaponId);
        // Install time is adjusted by reference after the upgrade choice, so the helmet change
        // stacks on the upgraded value.
        HelmetEffectManager.Instance.CalSecondaryWeaponInstallTime(ref installSpeed);

        m_Fuel = (ObscuredFloat)fuel;
        m_IsFire = false;
        m_Player.SetSecondaryWeaponImage(playerWeaponImage, 0);
        SetGageBar(m_Fuel, SceneSingleton<WeaponManager>.Instance.secondaryWeaponUseCountGage);
        m_State = State.BeforeIntall;

        // Both machine objects stay hidden until StartWeapon shows the install model.
        machineAnimator.gameObject.SetActive(false);
        installMachine.SetActive(false);

        SetButtonInteractable();
    }

    public override void RevivePlayer()
    {
        base.RevivePlayer();

        // StopPitcingMachine acts only in Fire; the state is then forced back to BeforeIntall
        // whatever it was.
        StopPitcingMachine();
        m_State = State.BeforeIntall;

        SetButtonInteractable();
    }
    public override void StartWeapon(Vector3 position)
    {
        // A new install can only start from BeforeIntall, so presses during install, firing or
        // after completion are ignored.
        if (State.BeforeIntall != m_State)
        {
            return;
        }

        m_State = State.Install;

        m_InstallTime = 0;
        installMachine.SetActive(true);
        m_Player.SetAttackState();

        // Places the machine ahead of the player; Update repeats this every frame until the
        // install finishes.
        transform.position = m_Player.transform.position + m_Player.direction * m_InstallPosition;
        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Active();

        SceneSingleton<WeaponManager>.Instance.SetAttackMode(WeaponManager.AttackMode.Secondary);

        for (int i = 0; i < sortingOrderArray.Length; i++)
        {
            sortingOrderArray[i].Reset();
        }

        PlayStartWeaponSound();
    }
    public override void StopWeapon()
    {
        // Only an unfinished install can be cancelled; once the machine is firing it runs until
        // canUse turns false.
        if (m_State == State.Install)
        {
            m_State = State.BeforeIntall;
            m_Player.OnFinishAttack();

            installMachine.SetActive(false);
            SetButtonInteractable();

            SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Deactive();

            SceneSingleton<WeaponManager>.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);

            SoundManager.Instance.StopEffect2();
        }
    }

    protected override void Update()
    {
        base.Update();

        if (State.Install == m_State)
        {
            if (m_InstallTime >= installSpeed)
            {
                StartPitcingMachine();
            }
            else
            {
                m_InstallTime += Time.deltaTime;
                // The timer panel shows install progress from 0 to 1. For example, with
                // installSpeed 3 it shows 0.5 after 1.5 s.
                SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.SetTimerValue(m_InstallTime / installSpeed);
                transform.position = m_Player.transform.position + m_Player.direction * m_InstallPosition;
            }
        }
        else if (State.Fire == m_State)
        {
            // Reload time keeps its remainder, and each bomb spends reloadSpeed of fuel; at most
            // one bomb fires per frame.
            m_ReloadTime += Time.deltaTime;
            if (m_ReloadTime >= reloadSpeed)
            {
                m_ReloadTime -= reloadSpeed;
                DecreaseFuel(reloadSpeed);
                FireBomb();
            }
            // Checked every frame in Fire, so the machine stops on the first frame that canUse is
            // false.
            if (false == canUse)
            {
                StopPitcingMachine();
            }
        }
    }

    void FireBomb()
    {
        fireEffect.SetActive(true);

        GameObject gameObject = GetObject(bombObject.name);
        gameObject.transform.position = transform.position + k_StartPosition;
        PitchingMachineBomb pitchingMachineBomb = gameObject.GetComponent<PitchingMachineBomb>();
        // bombRange is passed as the bomb's starting forward speed, so a higher range throws
        // farther. The bomb ignores Init while it is still flying or exploding.
        pitchingMachineBomb.Init(bombRange, damage, m_WeaponId);
    }
    void StartPitcingMachine()
    {
        m_State = State.Fire;
        machineAnimator.gameObject.SetActive(true);
        installMachine.SetActive(false);

        OnGageBar();

        // Resetting the reload timer makes the first bomb come one full reloadSpeed after the
        // machine is planted.
        m_ReloadTime = 0;
        SetButtonInteractable();

        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Deactive();
        SceneSingleton<WeaponManager>.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);

        SoundManager.Instance.PlayEffect2(plantClip);
    }
    void StopPitcingMachine()
    {
        // The guard stops the finish sound and explosion from playing twice, or when no machine is
        // firing.
        if (State.Fire != m_State)
        {
            return;
        }
        m_State = State.FireComplete;

        OffGageBar();

        SoundManager.Instance.PlayEffect2(finishClip);

        // A hit explosion plays at explosionPosition as the machine is hidden.
        SceneSingleton<ExplosionManager>.Instance.StartHitExplosion(explosionPosition.position);
        machineAnimator.gameObject.SetActive(false);
    }

    public override void SetButtonInteractable()
    {
        SceneSingleton<WeaponManager>.Instance.secondaryButtonInteractable = (State.BeforeIntall == m_State);
    }

    /// <summary>
    /// Moving, being pulled back and an electric event all go through StopWeapon, so each of them
    /// only cancels an unfinished install.
    /// </summary>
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

    /// <summary>
    /// Counts as an attack motion only while installing.
    /// </summary>
    public override bool IsAttackMoiton()
    {
        return (m_State == State.Install);
    }


    /// <summary>
    /// Empty override, so the base implementation does not run for this weapon.
    /// </summary>
    public override void SetPlayerMoveState(bool isMoving, ref Vector3 moveDistance)
    {
    }
}

#endregion

#region RocketLauncherController

public class RocketLauncherController : CountSecondaryWeaponController
{
    [Header("Upgrade ReloadSpeed")]
    public float fireDelay = 1.0f; // 발사 시간
    public float[] upgradeFireDelay = { 0.8f, 0.6f, 0.4f }; // 업그레이드 발사 시간
    [Header("Upgrade PlayerSpeed")]
    public float weaponMoveSpeed = 0.4f; // 궁극기 무기 무게
    public float[] upgradeWeaponMoveSpeed = { 0.45f, 0.5f, 0.55f }; // 업그레이드 무기 무게
    [Header("Upgrade PlayerPullBack")]
    public float pullbackForce = 550.0f; // 궁 무기 반동
    /// <summary>
    /// At launch the player is pushed along -y with this force; the upgrade values are lower.
    /// </summary>
    public float[] upgradePullbackForce = { 495f, 450f, 400f }; // 업그레이드 궁 무기 반동
    [Header("Upgrade Power")]
    public int[] upgradeDamageArray = { 16, 17, 18 }; // 업그레이드 공격력

    [Space(15)]
    public float startAngleDegree; // 로켓 발사 시작 각도
    public float randomAngleGap = 15.0f; // 발사 랜덤 각도
    public float rocketSpeed = 12.0f; // 발사 속도
    public float rotationSpeed = 0.05f; // 회전 속도
    public float heightDistance = 0.5f; // Z 축 높이

    /// <summary>
    /// Seconds after launch before StopWeapon ends the attack.
    /// </summary>
    public float targetAimTime = 1.5f;

    public GameObject projectileObject; // 로켓 클론 오브젝트
    public GameObject blastObject;
    public GameObject fireObject;
    public GameObject rocketAimObject; // 로켓 조준 오브젝트
    public AudioClip fireClip;

    float m_FireDelay; // 발사 타이머

    /// <summary>
    /// True from StartWeapon until StopWeapon; Update does nothing while it is false.
    /// </summary>
    bool m_IsCharging; // 차징 체크
    /// <summary>
    /// Set once fireDelay elapses, so ShotProjectiles starts only once per charge.
    /// </summary>
    bool m_IsFired; // 발사 체크

    readonly Vector3 k_StartPosition = new Vector3(0.2f, 0.8F); // 로켓 시작 위치
    readonly Vector3 k_BackPosition = new Vector3(0.15f, 0.27f); // 발사 시 생기는 화염 위치
    /// <summary>
    /// The aim marker sits 5 units above the player while charging; its transform is later handed
    /// to the rockets as their target.
    /// </summary>
    readonly Vector3 k_AimPosition = new Vector3(0.0f, 5f, 0); // 조준 오브젝트 위치

    int m_OriginalDamage;
    float m_OriginalFireDelay;

    const float k_RocketSpeedInterval = 1.0f;

    /// <summary>
    /// Init reads all upgrade arrays, including the base's upgradeFireCount, with one index, so
    /// their lengths must match; mismatches only log warnings.
    /// </summary>
    void Validate()
    {
        if (upgradeFireCount.Length != upgradeFireDelay.Length)
        {
            Debug.LogWarning("Must : upgradeFireCount.Length == upgradeFireDelay.Length");
        }
        if (upgradeFireCount.Length != upgradeWeaponMoveSpeed.Length)
        {
            Debug.LogWarning("Must : upgradeFireCount.Length == upgradeWeaponMoveSpeed.Length");
        }
        if (upgradeFireCount.Length != upgradePullbackForce.Length)
        {
            Debug.LogWarning("Must : upgradeFireCount.Length == upgradePullbackForce.Length");
        }
        if (upgradeFireCount.Length != upgradeDamageArray.Length)
        {
            Debug.LogWarning("Must : upgradeFireCount.Length == upgradeDamageArray.Length");
        }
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
        // For example, a next-upgrade count of 2 gives index 0: delay 0.8 s, move speed 0.45,
        // recoil 495 and damage 16. It also sets the rocket count from upgradeFireCount[0] and
        // refills the remaining count.
        int upgraderCount = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
        if (upgraderCount > 0)
        {
            maxFireCount = upgradeFireCount[upgraderCount - 1];
            m_RemainedFireCount = maxFireCount;
            fireDelay = upgradeFireDelay[upgraderCount - 1];
            weaponMoveSpeed = upgradeWeaponMoveSpeed[upgraderCount - 1];
            pullbackForce = upgradePullbackForce[upgraderCount - 1];
            damage = (ObscuredInt)upgradeDamageArray[upgraderCount - 1];
        }
        else
        {
            damage = (ObscuredInt)m_OriginalDamage;
            fireDelay = m_OriginalFireDelay;
        }

        damage = (ObscuredInt)HelmetEffectManager.Instance.GetIncreasedSecondaryWeaponDamage(damage, m_WeaponId);
        // Charge time goes through the same helmet install-time adjustment as the pitching
        // machine.
        HelmetEffectManager.Instance.CalSecondaryWeaponInstallTime(ref fireDelay);
        m_IsCharging = false;
        m_IsFired = false;
        m_WeaponMoveSpeed = weaponMoveSpeed;
        m_Player.SetSecondaryWeaponImage(playerWeaponImage, 1);
        SetButtonInteractable();
        SetGageBar(m_RemainedFireCount, SceneSingleton<WeaponManager>.Instance.secondaryWeaponUseCountSlot);
        // Unlike the fuel weapons, the gauge is shown from Init onward, sized by the remaining
        // rocket count.
        OnGageBar();

        rocketAimObject.SetActive(false);
    }

    public override void StartWeapon(Vector3 position)
    {
        PlayStartWeaponSound();
        // Each call starts a fresh charge, with the timer back at zero.
        m_IsCharging = true;
        m_IsFired = false;
        m_Player.LookUp();
        m_FireDelay = 0.0f;
        m_Player.secondaryWeaponObject.SetActive(true);
        rocketAimObject.SetActive(true);
        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Active();

        SceneSingleton<WeaponManager>.Instance.SetAttackMode(WeaponManager.AttackMode.Secondary);
    }
    public override void StopWeapon()
    {
        if (false == m_IsCharging)
        {
            return;
        }

        SoundManager.Instance.StopEffect2();

        m_IsCharging = false;
        
        m_Player.secondaryWeaponObject.SetActive(false);
        rocketAimObject.SetActive(false);
        m_Player.OnFinishAttack();

        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Deactive();
        SceneSingleton<WeaponManager>.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);
    }

    protected override void Update()
    {
        base.Update();

        if (false == m_IsCharging)
        {
            return;
        }

        // 발사 시작
        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.SetTimerValue(m_FireDelay / fireDelay);
        // The charge runs until m_FireDelay reaches fireDelay. For example, with fireDelay 1 the
        // panel shows 0.5 after 0.5 s. The launch branch then sets m_IsFired so it runs only once.
        if (false == m_IsFired)
        {
            if (m_FireDelay >= fireDelay)
            {
                SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Deactive();
                SceneSingleton<WeaponManager>.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);

                m_Player.secondaryWeaponObject.SetActive(false);
                m_IsFired = true;
                rocketAimObject.SetActive(false);
                StartCoroutine(ShotProjectiles());
            }
            else
            {
                m_FireDelay += Time.deltaTime;
            }
            // While charging, the marker is kept above the player. After launch it is hidden and
            // stays where it was last placed, which is where the rockets are sent.
            if (rocketAimObject.activeSelf)
            {
                rocketAimObject.transform.position = m_Player.transform.position + k_AimPosition;
            }
        }
    }

    IEnumerator ShotProjectiles()
    {
        // All maxFireCount rockets are launched in the same frame, with DecreaseFireCount called
        // once per rocket.
        for (int i = 0; i < maxFireCount; ++i)
        {
            ShotProjectile(); // 로켓 발사
            DecreaseFireCount();
        }
        SoundManager.Instance.PlayEffect3(fireClip);
        // The push points straight down with a size of pullbackForce.
        m_Player.AddForce(new Vector3(0, -pullbackForce)); // 반동 추가
        PlayStartWeaponSound();
        GameObject blast = GetObject(blastObject.name);
        // The back blast follows the player at k_BackPosition, while the fire effect is placed
        // once at the launch point.
        blast.GetComponent<FollowObject>().Init(m_Player.transform, k_BackPosition);
        GameObject fire = GetObject(fireObject.name);
        fire.transform.position = m_Player.transform.position + k_StartPosition;

        // The attack lasts targetAimTime (1.5 s by default) after launch before StopWeapon ends
        // it.
        yield return new WaitForSeconds(targetAimTime);
        StopWeapon();
    }
    void ShotProjectile()
    {
        GameObject gameObject = GetObject(projectileObject.name);
        Rocket rocket = gameObject.GetComponent<Rocket>();
        // Each rocket gets its own random angle and speed. With the defaults, angles lie within
        // startAngleDegree ± 15 degrees and speeds between 11.5 and 12.5.
        float angle = Random.Range(startAngleDegree - randomAngleGap, startAngleDegree + randomAngleGap);
        float speed = rocketSpeed + Random.Range(-0.5f, 0.5f);
        rocket.Init(damage, m_Player.transform.position + k_StartPosition, rocketAimObject.transform, speed, angle, rotationSpeed, heightDistance, m_WeaponId);
    }
}

#endregion
