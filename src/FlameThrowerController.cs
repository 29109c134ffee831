/*
 * Runs a hand-held flamethrower that sprays flames from the player while the weapon is held,
 * draining fuel per flame. StartWeapon turns firing on and StopWeapon turns it off. Update spawns
 * flames at the fire interval, cycles the shared damage id in groups, and reacts when fuel runs
 * out. Init relies on Awake having captured the base damage. It applies upgrade speed, damage and
 * fuel, then the helmet damage bonus.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class FlameThrowerController : FuelSecondaryWeaponController, IGroundFlameMaker
{
    [Header("Upgrade Range")]
    public float flameSpeed = 1.7f;
    /// <summary>
    /// Upgrade arrays are indexed by level minus one; for example, level 2 gives speed 2.5, damage
    /// 6 and fuel 7.
    /// </summary>
    public float[] upgradeFlameSpeedArray = new float[] { 2.2f, 2.5f, 3f, 3.5f };

    [Header("Upgrade Power")]
    public int[] upgradeDamageArray = new int[] { 5, 6, 6, 6 };

    public GameObject flameObject;
    public GameObject groundFlameObject;

    [Space(15)]
    public AudioClip flameThrowerFireClip;

    public float fireInterval = 0.08f;
    public int flameDamageInterval = 5;
    public float flameLifeTime = 0.7f;
    public float weaponMoveSpeed = 0.8f;

    private float m_FireTimer;
    /// <summary>
    /// Offset added to the player's current position for each spawned flame.
    /// </summary>
    private readonly Vector3 k_StartPosition = new Vector3(0.1f, 0.9f, 0f);
    private int m_FlameIdCounter;

    private int m_OriginalDamage;

    private void Validate()
    {
        if (upgradeFlameSpeedArray.Length != upgradeDamageArray.Length)
            Debug.LogWarning("Must : upgradeFlameSpeedArray.Length == upgradeDamageArray.Length");
        if (upgradeFlameSpeedArray.Length != upgradeDurationArray.Length)
            Debug.LogWarning("Must : upgradeFlameSpeedArray.Length == upgradeDurationArray.Length");
    }

    protected override void Awake()
    {
        base.Awake();

        m_OriginalDamage = damage;
    }

    public override void Init()
    {
        base.Init();

        // Level is the next upgrade count minus one, and level 0 keeps the base damage and fuel.
        int upgradeCount = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
        if (upgradeCount > 0)
        {
            flameSpeed = upgradeFlameSpeedArray[upgradeCount - 1];
            damage = upgradeDamageArray[upgradeCount - 1];
            fuel = upgradeDurationArray[upgradeCount - 1];
        }
        else
        {
            damage = m_OriginalDamage;
        }

        // Applied after the base or upgrade damage is set, so repeated Init calls do not stack the
        // bonus.
        damage = HelmetEffectManager.Instance.GetIncreasedSecondaryWeaponDamage(damage, m_WeaponId);

        // Every Init refills fuel and clears the firing state and flame timers.
        m_Fuel = fuel;
        m_IsFire = false;
        m_FireTimer = 0f;
        m_FlameIdCounter = 0;

        m_WeaponMoveSpeed = weaponMoveSpeed;

        m_Player.SetSecondaryWeaponImage(playerWeaponImage, -1);
        SetButtonInteractable();
        SetGageBar((float)m_Fuel, WeaponManager.Instance.secondaryWeaponUseCountGage);
    }

    public override void StartWeapon(Vector3 position)
    {
        m_IsFire = true;
        OnGageBar();
        m_Player.LookUp();
        m_Player.secondaryWeaponObject.SetActive(true);

        SoundManager.Instance.PlayEffect2Loop(flameThrowerFireClip);
        WeaponManager.Instance.SetAttackMode(WeaponManager.AttackMode.Secondary);
    }

    public override void StopWeapon()
    {
        // Guard so repeated stop calls do not replay the shutdown sounds or attack-mode change.
        if (!m_IsFire) return;

        m_IsFire = false;
        OffGageBar();
        SetButtonInteractable();

        m_Player.LookUp();
        m_Player.secondaryWeaponObject.SetActive(false);
        m_Player.OnFinishAttack();
        SoundManager.Instance.StopEffect2Loop();
        SoundManager.Instance.StopEffect2();
        WeaponManager.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);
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
        if (!m_IsFire) return;

        // At most one flame per frame, with leftover time carried into the next interval.
        if (m_FireTimer > fireInterval)
        {
            m_FireTimer -= fireInterval;
            // Each shot starts from the player's current position, so the spray follows the player
            // as it moves.
            StartFlame(m_Player.transform.position + k_StartPosition, 90f, flameSpeed, flameLifeTime, damage, WeaponManager.secondaryBombId);
            // After flameDamageInterval + 1 flames the shared damage id advances; with 5, six
            // flames share one id.
            if (m_FlameIdCounter >= flameDamageInterval)
            {
                m_FlameIdCounter = 0;
                WeaponManager.secondaryBombId++;
            }
            else
            {
                m_FlameIdCounter++;
            }
            // One fire interval of fuel per flame; for example, 7 fuel lasts about 87 flames at
            // 0.08.
            DecreaseFuel(fireInterval);

            // Reached only when fuel is still empty after DecreaseFuel's own refill or recharge
            // attempt.
            if (!canUse)
            {
                m_Player.StartSecondaryWeapon();
            }
        }
        else
        {
            m_FireTimer += Time.deltaTime;
        }
    }
}
