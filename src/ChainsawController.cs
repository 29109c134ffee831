/*
 * A fuel-powered melee secondary weapon. While firing, it follows the player, switches its damage
 * colliders on in short pulses, burns fuel on each pulse and pushes the player's movement along a
 * rotating direction. Init sets damage from the upgrade tier and the helmet bonus, then resets
 * fuel, colliders and visuals. StartWeapon turns firing on, Update runs the pulse timer,
 * OnTriggerEnter2D deals damage and spawns hit effects, and StopWeapon turns it all off.
 * LateUpdate copies the player's current body pose onto the weapon sprite by matching sprite
 * names.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CircleCollider2D))]
public class ChainsawController : FuelSecondaryWeaponController
{
    public AudioClip loopClip;
    public AudioClip finishClip;
    public AudioClip hitClip;
    [Space(15)]
    public AudioClip fireClip;

    /// <summary>
    /// Awake keys these by sprite name, so each name must equal a player body sprite name for
    /// LateUpdate to swap it in. A duplicate name makes Dictionary.Add throw.
    /// </summary>
    public Sprite[] weaponImageArray;
    public Collider2D[] colliderArray;

    public GameObject effectObject;
    public GameObject hitEffectObject;

    /// <summary>
    /// Seconds between damage pulses. Each pulse also takes this same amount from the fuel.
    /// </summary>
    public float damageInterval = 0.08f;
    public float pullBackScale = 0.8f;

    [Header("Upgrade PlayerSpeed")]
    public float weaponMoveSpeed = 0.8f;
    public float[] upgradeWeaponMoveSpeed = new[] { 0.9f, 1.0f, 1.1f };

    [Header("Upgrade Power")]
    public int[] upgradeDamageArray = new[] { 6, 8, 10 };

    public float moveResistPower = 1f;
    public float moveResistRotationSpeed = 720f;

    /// <summary>
    /// Id of the current damage pulse, sent in every HitInfo. Update takes a fresh value from
    /// WeaponManager.secondaryBombId on each pulse.
    /// </summary>
    private int m_BombId;
    private float m_FireTimer;
    /// <summary>
    /// Angle in degrees of the push applied to player movement. Update advances it by
    /// moveResistRotationSpeed per second and wraps it past 360.
    /// </summary>
    private float m_CurrentMoveResistDegree;

    /// <summary>
    /// Init overwrites damage, so the Inspector value saved here is what the no-upgrade branch
    /// restores.
    /// </summary>
    private int m_OriginalDamage;

    private SpriteRenderer m_SpriteRenderer;
    private SpriteRenderer m_PlayerSpriteRenderer;

    /// <summary>
    /// Hit effects are placed relative to the saw: raised by this Y offset and kept within the max
    /// distance from its centre.
    /// </summary>
    private float m_HitEffectOffsetY = 0.21f;
    private float m_HitEffectMaxDistance = 0.6f;

    private Dictionary<string, Sprite> weaponImages = new Dictionary<string, Sprite>();

    private void Validate()
    {
        if (upgradeWeaponMoveSpeed.Length != upgradeDamageArray.Length)
            Debug.LogWarning("Must : upgradeWeaponMoveSpeed.Length == upgradeDamageArray.Length");
        if (upgradeWeaponMoveSpeed.Length != upgradeDamageArray.Length)
            Debug.LogWarning("Must : upgradeWeaponMoveSpeed.Length == upgradeDamageArray.Length");
    }

    protected override void Awake()
    {
        base.Awake();

        m_SpriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        for (int i = 0; i < weaponImageArray.Length; i++)
        {
            weaponImages.Add(weaponImageArray[i].name, weaponImageArray[i]);
        }

        m_OriginalDamage = damage;
    }

    public override void Init()
    {
        base.Init();

        // The tier is the next upgrade count minus one, and tiers from 1 up read array element
        // tier minus 1. For example, a next count of 3 gives tier 2 and element 1, which with the
        // defaults is speed 1.0 and damage 8.
        int upgradeIndex = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;

        if (upgradeIndex > 0)
        {
            weaponMoveSpeed = upgradeWeaponMoveSpeed[upgradeIndex - 1];
            damage = upgradeDamageArray[upgradeIndex - 1];
            fuel = upgradeDurationArray[upgradeIndex - 1];
        }
        else
        {
            damage = m_OriginalDamage;
        }

        // 헬멧에 따른 데미지 증가
        damage = HelmetEffectManager.Instance.GetIncreasedSecondaryWeaponDamage(damage, m_WeaponId);

        // Colliders start disabled so nothing is hit before the first pulse.
        SetCollidersActive(false);
        m_PlayerSpriteRenderer = m_Player.bodySpriteRenderer;

        m_Fuel = (float)fuel;
        m_IsFire = false;
        m_FireTimer = 0f;

        m_WeaponMoveSpeed = weaponMoveSpeed;

        m_Player.SetSecondaryWeaponImage(playerWeaponImage, 0);
        m_SpriteRenderer.enabled = false;
        effectObject.SetActive(false);

        SetButtonInteractable();
        SetGageBar(m_Fuel, SceneSingleton<WeaponManager>.Instance.secondaryWeaponUseCountGage);
    }

    public override void StartWeapon(Vector3 position)
    {
        m_IsFire = true;
        m_SpriteRenderer.enabled = true;
        effectObject.SetActive(true);
        OnGageBar();

        m_Player.SetAttack2RotationState();
        SceneSingleton<WeaponManager>.Instance.SetAttackMode(WeaponManager.AttackMode.Secondary);

        SoundManager.Instance.PlayEffect2Loop(loopClip);
    }

    public override void PullBackEvent()
    {

    }

    public override void ElecEvent()
    {
        StopWeapon();
    }

    /// <summary>
    /// Each frame adds a push of moveResistPower per second toward m_CurrentMoveResistDegree,
    /// whether or not the player is moving. At 720 degrees per second the push turns a full circle
    /// twice a second.
    /// </summary>
    public override void SetPlayerMoveState(bool isMoving, ref Vector3 moveDistance)
    {
        m_Player.SetAttack2RotationState();

        // 플레이어 이동을 방해함
        moveDistance += Utils.AngleToDirectionVector3(m_CurrentMoveResistDegree) * moveResistPower * Time.deltaTime;
    }

    /// <summary>
    /// The m_IsFire guard makes repeated calls do nothing after the first one.
    /// </summary>
    public override void StopWeapon()
    {
        if (m_IsFire == false)
            return;

        m_IsFire = false;
        m_SpriteRenderer.enabled = false;
        effectObject.SetActive(false);
        SetCollidersActive(false);

        OffGageBar();

        SetButtonInteractable();
        m_Player.OnFinishAttack();
        SceneSingleton<WeaponManager>.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);
        SoundManager.Instance.StopEffect2Loop();
        SoundManager.Instance.PlayEffect2(finishClip);
    }

    /// <summary>
    /// Damage happens only through contact with colliders while firing. Every target hit during one
    /// pulse gets the same m_BombId.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (m_IsFire == false)
            return;

        if (other.isActiveAndEnabled == false)
            return;

        // Looking in parents lets a hit on a child collider reach its owning object. Colliders
        // with no BaseObject are ignored.
        BaseObject baseObject = other.GetComponentInParent<BaseObject>();
        if (baseObject == null)
            return;

        // Hit
        Vector3 hitDirection = gameObject.transform.position - other.transform.position;
        baseObject.OnHit(new HitInfo(damage, transform.position, hitDirection, 2f, m_BombId, m_WeaponId));

        // The flipped vector points from the saw to the target and is capped in XY at
        // m_HitEffectMaxDistance. For example, a target 1.0 to the right becomes (0.6, 0), then
        // the Y offset raises it to (0.6, 0.21).
        hitDirection *= -1f;
        if (Utils.SqrMagnitudeXY(hitDirection) > m_HitEffectMaxDistance * m_HitEffectMaxDistance)
        {
            hitDirection.Normalize();
            hitDirection *= m_HitEffectMaxDistance;
        }

        // The integer Range excludes its upper bound, so this spawns 1 or 2 effects.
        int hitCount = Random.Range(1, 3);
        hitDirection.y += m_HitEffectOffsetY;

        for (int i = 0; i < hitCount; i++)
        {
            GameObject hitEffect = GetObject(hitEffectObject.name);

            // The jitter changes hitDirection in place, so with two effects the second one's
            // offset builds on the first.
            hitDirection.y += Random.Range(-0.2f, 0.2f);
            hitDirection.x += Random.Range(-0.2f, 0.2f);

            hitEffect.transform.position = transform.position + hitDirection;
            hitEffect.GetComponent<StayPosition>().SetOriginalPosition();
            hitEffect.transform.localScale = Vector3.one * Random.Range(0.5f, 1f);
            hitEffect.gameObject.GetComponent<Animator>().speed = Random.Range(0.5f, 1.5f);
        }

        SoundManager.Instance.PlayEffect2(hitClip);

        m_Player.StartPullBackByWeapon(other.transform.position, pullBackScale);
    }

    protected override void Update()
    {
        base.Update();

        if (m_IsFire == false)
            return;

        // The weapon stays centred on the player only while firing.
        transform.position = m_Player.transform.position;
        m_CurrentMoveResistDegree += moveResistRotationSpeed * Time.deltaTime;

        // Subtracts 360 once per frame. That is enough as long as a frame adds less than 360
        // degrees.
        if (m_CurrentMoveResistDegree > 360f)
            m_CurrentMoveResistDegree -= 360f;

        // Colliders are on only during the single frame a pulse fires, and that frame does not add
        // deltaTime. At 60 fps with interval 0.08, the timer passes 0.08 after 5 frames (about
        // 0.083), frame 6 pulses and leaves 0.003, so pulses come about every 6 frames.
        if (m_FireTimer > damageInterval)
        {
            m_FireTimer -= damageInterval;
            m_BombId = ++WeaponManager.secondaryBombId;
            SetCollidersActive(true);
            DecreaseFuel(damageInterval);

            // If the fuel taken by this pulse leaves canUse false, the player's
            // StartSecondaryWeapon is called.
            if (canUse == false)
            {
                m_Player.StartSecondaryWeapon();
            }
        }
        else
        {
            SetCollidersActive(false);
            m_FireTimer += Time.deltaTime;
        }
    }

    private void LateUpdate()
    {
        if (m_IsFire == false)
            return;

        // When the player's sprite has no matching weapon image, the previous weapon sprite stays.
        if (weaponImages.ContainsKey(m_PlayerSpriteRenderer.sprite.name) == false)
            return;

        m_SpriteRenderer.sprite = weaponImages[m_PlayerSpriteRenderer.sprite.name];
    }

    private void SetCollidersActive(bool active)
    {
        for (int i = 0; i < colliderArray.Length; i++)
        {
            colliderArray[i].enabled = active;
        }
    }
}
