/*
 * A fuel-driven saw that follows the player while firing. Update counts time and, every
 * damageInterval, takes a new bomb id from the shared counter, turns the hit collider on for one
 * frame and charges fuel; on all other frames the collider is off and shrunk. Trigger hits in that
 * window damage any BaseObject with the current id, spawn spark and blood effects, and play a hit
 * sound every third hit. The saw sprite spins up to a capped speed, and LateUpdate keeps the
 * header and saw sorted just behind the player's weapon sprite. Init picks values by upgrade level
 * before helmet bonuses are applied.
 */
using UnityEngine;

public class KillerSawController : FuelSecondaryWeaponController
{
    #region Public Field
    public float damageInterval = 0.08f;
    [Header("Upgrade Power")]
	public int[] upgradeDamageArray = new int[]{ 5, 6, 6 };
	[Header("Upgrade PlayerSpeed")]
	public float weaponMoveSpeed = 0.27f;
	public float[] upgradeWeaponMoveSpeed = new float[]{ 0.32f, 0.37f, 0.4f };
	[Space(15f)]
	public AudioClip loopClip;
	public AudioClip finishClip;
	public AudioClip[] hitClipArray;

	public GameObject headerObject;
	public GameObject sawObject;
	public GameObject hitEffectObject;
	public GameObject bloodEffectObject;
    #endregion

    #region Private Field

    private int m_BombId;
    private float m_FireTimer;
    private float m_SawRotationSpeed;
    private int m_HitClipCount;

    private CircleCollider2D m_SawCollider;
    private Vector2 m_OriginalSawColliderOffset;
    private float m_OriginalSawColliderRadius;

    private SpriteRenderer m_SecondaryWeaponSpriteRenderer;
    private SpriteRenderer m_HeaderSpriteRenderer;
    private SpriteRenderer m_SawSpriteRenderer;

    private const float k_SawRotationSpeedMax = 1080f;
	private const float k_SawAngularVelocity = 20f;

	private const float k_DeactiveSawColliderRadius = 0.005f;
	private static Vector2 k_DeactiveSawColliderOffset = new Vector2(0.055f, 0.04f);


    private int m_OriginalDamage;
    #endregion

    #region berfore

    #region MonoBehaviour Method

    private void Validate()
	{
		if (upgradeDurationArray.Length != upgradeDurationArray.Length)
		{
			Debug.LogWarning("Must : upgradeDurationArray.Length == upgradeDurationArray.Length");
		}

		if (upgradeDurationArray.Length != upgradeWeaponMoveSpeed.Length)
		{
			Debug.LogWarning("Must : upgradeDurationArray.Length == upgradeWeaponMoveSpeed.Length");
		}
	}

	protected override void Awake()
	{
		base.Awake();

		m_HeaderSpriteRenderer = headerObject.GetComponent<SpriteRenderer>();
		m_SawSpriteRenderer = sawObject.GetComponent<SpriteRenderer>();

		// The collider on this object serves as the hit area. Its inspector offset and radius are
		// saved so that SetCollidersActive can restore them.
		m_SawCollider = gameObject.GetComponent<CircleCollider2D>();
		m_OriginalSawColliderOffset = m_SawCollider.offset;
		m_OriginalSawColliderRadius = m_SawCollider.radius;

		m_OriginalDamage = damage;
	}

	public override void Init()
	{
		base.Init();

		// The upgrade arrays are indexed one below r: a next-upgrade count of 3 gives r = 2 and
		// index 1 (damage 6). An r of 0 or less keeps the damage saved in Awake.
		int r = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
		if (r > 0)
		{
			fuel = upgradeDurationArray[r-1];
			damage = upgradeDamageArray[r-1];
			weaponMoveSpeed = upgradeWeaponMoveSpeed[r-1];
		}
		else
		{
			damage = m_OriginalDamage;
		}

		damage = HelmetEffectManager.Instance.GetIncreasedSecondaryWeaponDamage(damage, m_WeaponId);

		SetCollidersActive(false);

		m_Fuel = fuel;

		m_IsFire = false;
		m_FireTimer = 0;

		m_WeaponMoveSpeed = weaponMoveSpeed;
		m_Player.SetSecondaryWeaponImage(playerWeaponImage, 0);

		headerObject.SetActive (false);

		SetButtonInteractable();
		SetGageBar(m_Fuel, WeaponManager.Instance.secondaryWeaponUseCountGage);

		// Cached here because LateUpdate reads it every frame.
		m_SecondaryWeaponSpriteRenderer = m_Player.secondaryWeaponObject.GetComponent<SpriteRenderer>();
	}

	public override void StartWeapon(Vector3 position)
	{
		m_IsFire = true;
		headerObject.SetActive (true);
		OnGageBar ();
		m_Player.LookUp();
		m_SawRotationSpeed = 0f;
		m_HitClipCount = 0;

		m_Player.secondaryWeaponObject.SetActive(true);
		SoundManager.Instance.PlayEffect2Loop(loopClip);
		PlayStartWeaponSound();
		SceneSingleton<WeaponManager>.Instance.SetAttackMode(WeaponManager.AttackMode.Secondary);
	}

	public override void StopWeapon()
	{
		if (!m_IsFire)
		{
			return;
		}

		m_IsFire = false;
		headerObject.SetActive (false);
		SetCollidersActive(false);
		OffGageBar ();
		SetButtonInteractable();

		m_Player.LookUp ();
		m_Player.secondaryWeaponObject.SetActive(false);
		m_Player.OnFinishAttack();
		m_SawRotationSpeed = 0f;

		SoundManager.Instance.StopEffect2Loop();
		SoundManager.Instance.PlayEffect2(finishClip);

		SceneSingleton<WeaponManager>.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Secondary, WeaponManager.AttackMode.Idle);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (!m_IsFire)
		{
			return;
		}

		if (other.isActiveAndEnabled)
		{
			// Colliders with no BaseObject on themselves or a parent are ignored and get no
			// effects or sound.
			BaseObject baseObject = other.GetComponentInParent<BaseObject>();
			if (baseObject == null)
			{
				return;
			}

			Vector3 v = other.transform.position - sawObject.transform.position;
			baseObject.OnHit(new HitInfo(damage, sawObject.transform.position, v, 2f, m_BombId, m_WeaponId, true));

			int effectCount = Random.Range(1, 2);
			for (int i = 0; i < effectCount; i++)
			{
				GameObject effect = GetObject(hitEffectObject.name);

				v.y += Random.Range(-0.2f, 0.2f);
				v.x += Random.Range(-0.2f, 0.2f);
				// Each axis gets up to ±0.2 of jitter, then the offset is scaled by 0.2, so the
				// sparks sit about a fifth of the way from the saw toward the target.
				effect.transform.position = sawObject.transform.position + v * 0.2f;
				effect.GetComponent<StayPosition>().SetOriginalPosition();
				effect.transform.localScale = Vector3.one * Random.Range(0.5f, 1f);
				effect.gameObject.GetComponent<Animator>().speed = Random.Range(0.8f, 1.2f);
			}

			GameObject bloodObject = GetObject(bloodEffectObject.name);
			bloodObject.transform.position = sawObject.transform.position;
			bloodObject.GetComponent<StayPosition>().SetOriginalPosition();
			bloodObject.transform.localScale = Vector3.one * Random.Range(0.5f, 1f);

			// Sounds play on the first, fourth and seventh hits and so on; StartWeapon resets the
			// count.
			if (m_HitClipCount % 3 == 0)
			{
				int index = Random.Range(0, hitClipArray.Length);
				SoundManager.Instance.PlayEffect2(hitClipArray[index]);
			}

			m_HitClipCount++;
		}
	}

	protected override void Update()
	{
		base.Update();

		if (!m_IsFire)
		{
			return;
		}

		transform.position = m_Player.transform.position;

		// With damageInterval 0.08 at 60 fps, the timer passes 0.08 after about six frames and
		// drops back to the remainder. The collider is live only for that frame, because the timer
		// is not advanced then and the next frame turns the collider off.
		if (m_FireTimer > damageInterval)
		{
			m_FireTimer -= damageInterval;
			// The post-increment lets the saw keep the counter's current value while the shared
			// counter moves on, so each pulse has its own id for every hit it lands.
			m_BombId = WeaponManager.secondaryBombId++;
			SetCollidersActive(true);

			// Fuel is charged once per pulse, one damageInterval at a time, not per frame.
			DecreaseFuel(damageInterval);

			if (!canUse)
			{
				m_Player.StartSecondaryWeapon();
			}
		}
		else
		{
			SetCollidersActive(false);
			m_FireTimer += Time.deltaTime;
		}

		m_SawRotationSpeed += Time.deltaTime * k_SawAngularVelocity;
		// The cap is 1080 degrees per second expressed per frame. At 60 fps it is 18° a frame,
		// reached after about 54 frames, since each frame adds 20 × deltaTime.
		if (m_SawRotationSpeed > k_SawRotationSpeedMax * Time.deltaTime)
		{
			m_SawRotationSpeed = k_SawRotationSpeedMax * Time.deltaTime;
		}
		sawObject.transform.Rotate(0f, 0f, m_SawRotationSpeed);
	}

	#region Private Method

	private void SetCollidersActive(bool active)
	{
		m_SawCollider.enabled = active;
		if (active)
		{
			m_SawCollider.offset = m_OriginalSawColliderOffset;
			m_SawCollider.radius = m_OriginalSawColliderRadius;
		}
		else
		{
			// While off, the collider is also reduced to a tiny circle at a fixed offset, so it is
			// both disabled and nearly zero-sized.
			m_SawCollider.offset = k_DeactiveSawColliderOffset;
			m_SawCollider.radius = k_DeactiveSawColliderRadius;
		}
	}

	#endregion

	private void LateUpdate()
	{
		if (m_Player != null)
		{
			// Follows the weapon sprite's current order each frame, so the header draws just
			// behind it and the saw just behind the header.
			m_HeaderSpriteRenderer.sortingOrder = m_SecondaryWeaponSpriteRenderer.sortingOrder - 1;
			m_SawSpriteRenderer.sortingOrder = m_SecondaryWeaponSpriteRenderer.sortingOrder - 2;
		}
	}
    #endregion
    #endregion
}
