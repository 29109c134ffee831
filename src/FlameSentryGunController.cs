/*
 * Runs a placeable flame turret as a state machine: BeforeIntall, Install, Fire, FireComplete.
 * StartWeapon starts an install timer during which the turret follows the player. Moving, pulling
 * back, an electric event or StopWeapon cancel it, but only in that phase. Once installed, the
 * turret fires flames from its own position every fire interval and drains fuel. When fuel is gone
 * it drops into FireComplete, and the button stays disabled until Init or RevivePlayer resets it.
 * The class can also create ground flames as an IGroundFlameMaker.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class FlameSentryGunController : FuelSecondaryWeaponController, IGroundFlameMaker
{
    [Header("Upgrade Range")]
    public float flameSpeed = 1.7f;
    public float[] upgradeFlameSpeedArray = new float[] { 1.87f, 2.04f, 2.04f };

    [Header("Upgrade Power")]
    public int[] upgradeDamageArray = new int[] { 4, 5, 6 };

    [Header("Upgrade Install Speed")]
    public float installSpeed = 3f;
    public float[] upgradeInstallSpeed = new float[] { 2.7f, 2.4f, 2.1f };

    public GameObject flameObject;
    public GameObject groundFlameObject;
    public AudioClip flameThrowerFireClip;
    public AudioClip finishClip;
    public AudioClip plantClip;
    public Transform explosionPosition;
    public Animator machineAnimator;
    public GameObject installMachine;
    public SortingOrderOnce[] sortingOrderArray;

    public float fireInterval = 0.08f;
    /// <summary>
    /// The shared damage id advances after flameDamageInterval + 1 flames, so with 5, six
    /// consecutive flames share one id.
    /// </summary>
    public int flameDamageInterval = 5;
    public float flameLifeTime = 0.7f;

    private State m_State;
    /// <summary>
    /// Distance in front of the player where the turret sits during install.
    /// </summary>
    private float m_InstallPosition = 0.3f;
    private float m_InstallTime;
    private float m_FireTimer;
    private int m_FlameIdCounter;
    /// <summary>
    /// Offset from the turret position where flames spawn.
    /// </summary>
    private readonly Vector3 k_StartPosition = new Vector3(0f, 0.8f);

    private int m_OriginalDamage;
    private float m_OriginalInstallSpeed;

    private void Validate()
    {
        if (upgradeFlameSpeedArray.Length != upgradeInstallSpeed.Length)
            Debug.LogWarning("Must : upgradeFlameSpeedArray.Length == upgradeInstallSpeed.Length");
        if (upgradeFlameSpeedArray.Length != upgradeDamageArray.Length)
            Debug.LogWarning("Must : upgradeFlameSpeedArray.Length == upgradeDamageArray.Length");
        if (upgradeFlameSpeedArray.Length != upgradeDurationArray.Length)
            Debug.LogWarning("Must : upgradeFlameSpeedArray.Length == upgradeDurationArray.Length");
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

        // For example, a next upgrade count of 2 gives level 1 and index 0: flame speed 1.87,
        // damage 4, fuel 6, install time 2.7.
        int upgradeCount = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
        if (upgradeCount > 0)
        {
            flameSpeed = upgradeFlameSpeedArray[upgradeCount - 1];
            damage = upgradeDamageArray[upgradeCount - 1];
            fuel = upgradeDurationArray[upgradeCount - 1];
            installSpeed = upgradeInstallSpeed[upgradeCount - 1];
        }
        else
        {
            damage = m_OriginalDamage;
            installSpeed = m_OriginalInstallSpeed;
        }

        // Applied after base or upgrade values are set, so repeated Init calls do not compound the
        // helmet effect.
        damage = HelmetEffectManager.Instance.GetIncreasedSecondaryWeaponDamage(damage, m_WeaponId);
        HelmetEffectManager.Instance.CalSecondaryWeaponInstallTime(ref installSpeed);

        m_Fuel = fuel;
        m_IsFire = false;
        m_FireTimer = 0f;
        m_FlameIdCounter = 0;

        m_Player.SetSecondaryWeaponImage(playerWeaponImage, -1);
        SetGageBar((float)m_Fuel, WeaponManager.Instance.secondaryWeaponUseCountGage);

        // Hides both turret visuals and returns to idle, so a new placement is required.
        m_State = State.BeforeIntall;
        machineAnimator.gameObject.SetActive(false);
        installMachine.SetActive(false);

        SetButtonInteractable();
    }

    public override void RevivePlayer()
    {
        base.RevivePlayer();

        // Ends firing first, which does nothing outside Fire, then allows a new placement whatever
        // the previous state was.
        StopFlameSentryGun();
        m_State = State.BeforeIntall;

        SetButtonInteractable();
    }

    public override void StartWeapon(Vector3 position)
    {
        // Ignored unless idle, so pressing again during install, during firing or after the fuel
        // is spent does nothing.
        if (m_State != State.BeforeIntall) return;

        m_State = State.Install;
        m_InstallTime = 0f;
        installMachine.SetActive(true);
        m_Player.SetAttackState();

        // Placed in front of the player; Update keeps repositioning it until the install
        // completes.
        transform.position = m_Player.transform.position + m_Player.direction * m_InstallPosition;
        WeaponManager.Instance.weaponTimerPanel.Active();
        WeaponManager.Instance.SetAttackMode(WeaponManager.AttackMode.Secondary);

        for (int i = 0; i < sortingOrderArray.Length; i++)
        {
            sortingOrderArray[i].Reset();
        }

        PlayStartWeaponSound();
    }

    public override void StopWeapon()
    {
        // Only an install in progress is cancelled; a turret that is already firing keeps running.
        if (m_State == State.Install)
        {
            m_State = State.BeforeIntall;
            m_Player.OnFinishAttack();
            installMachine.SetActive(false);

            SetButtonInteractable();
            WeaponManager.Instance.weaponTimerPanel.Deactive();
            WeaponManager.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);

            SoundManager.Instance.StopEffect2();
            SoundManager.Instance.StopEffect2Loop();
        }
    }

    private GameObject StartFlame(Vector3 position, float angle, float speed, float lifeTime, int damage, int flameId)
    {
        GameObject flame = GetObject(flameObject.name);
        flame.transform.position = position;
        Flame flameBehaviour = flame.GetComponent<Flame>();
        flameBehaviour.Init(angle, speed, lifeTime, damage, flameId, m_WeaponId);

        return flame;
    }

    public GameObject StartGroundFlame(Vector3 position)
    {
        GameObject flame = GetObject(groundFlameObject.name);
        flame.transform.position = position;
        GroundFlame flameBehaviour = flame.GetComponent<GroundFlame>();
        flameBehaviour.Init(position);

        return flame;
    }

    protected override void Update()
    {
        base.Update();

        if (m_State == State.Install)
        {
            // m_InstallTime counts up by frame time, and the panel shows the fraction done; for
            // example, 1.35 of 2.7 seconds shows 0.5.
            if (m_InstallTime >= installSpeed)
            {
                StartFlameSentryGun();
            }
            else
            {
                m_InstallTime += Time.deltaTime;
                WeaponManager.Instance.weaponTimerPanel.SetTimerValue(m_InstallTime / installSpeed);
                transform.position = m_Player.transform.position + m_Player.direction * m_InstallPosition;
            }
        }
        else if (m_State == State.Fire)
        {
            // At most one flame per frame. Subtracting the interval instead of clearing the timer
            // carries leftover time into the next shot.
            if (m_FireTimer > fireInterval)
            {
                m_FireTimer -= fireInterval;
                // Flames use the current shared id and launch at 90 degrees, before Flame adds its
                // random spread.
                StartFlame(transform.position + k_StartPosition, 90f, flameSpeed, flameLifeTime, damage, WeaponManager.secondaryBombId);
                if (m_FlameIdCounter >= flameDamageInterval)
                {
                    m_FlameIdCounter = 0;
                    WeaponManager.secondaryBombId++;
                }
                else
                {
                    m_FlameIdCounter++;
                }
                // One fire interval of fuel is charged per flame, so 6 fuel lasts 75 flames at
                // 0.08.
                DecreaseFuel(fireInterval);

                // If no fuel remains after the charge, including any refill DecreaseFuel
                // attempted, the turret shuts down into FireComplete.
                if (!canUse)
                {
                    StopFlameSentryGun();
                }
            }
            else
            {
                m_FireTimer += Time.deltaTime;
            }
        }
    }

    private void StartFlameSentryGun()
    {
        m_State = State.Fire;
        machineAnimator.gameObject.SetActive(true);
        installMachine.SetActive(false);
        OnGageBar();
        SetButtonInteractable();
        WeaponManager.Instance.weaponTimerPanel.Deactive();
        WeaponManager.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);
        SoundManager.Instance.PlayEffect2Loop(flameThrowerFireClip);
        SoundManager.Instance.PlayEffect2(plantClip);
    }

    private void StopFlameSentryGun()
    {
        // Guard so the shutdown sounds and the explosion run once, only from the Fire state.
        if (m_State != State.Fire) return;

        m_State = State.FireComplete;
        OffGageBar();
        SoundManager.Instance.PlayEffect2(finishClip);
        SoundManager.Instance.StopEffect2Loop();
        ExplosionManager.Instance.StartHitExplosion(explosionPosition.position);
        machineAnimator.gameObject.SetActive(false);
    }

    public override void SetButtonInteractable()
    {
        // The button is usable only when idle, so it stays disabled during install, during firing
        // and after completion.
        WeaponManager.Instance.secondaryButtonInteractable = (m_State == State.BeforeIntall);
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
        return m_State == State.Install;
    }

    /// <summary>
    /// Empty override, so the base implementation does not run for this weapon.
    /// </summary>
    public override void SetPlayerMoveState(bool isMoving, ref Vector3 moveDistance)
    {
    }

    private enum State
    {
        BeforeIntall,
        Install,
        Fire,
        FireComplete,
    }
}
