/*
 * Tracks health for a damageable object and filters incoming hits. OnHit asks IsHit, which rejects
 * hits while the object is invincible or dead, and hits that repeat a weapon hit id already seen.
 * An accepted hit has its id recorded and reported to StageScoreManager before the damage is
 * applied. Init must run before any hit, because it copies hp into the live health value and
 * creates the stored hit records that the id check reads. When health reaches zero or below,
 * StartDie runs, and later hits then fail the health check.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BaseObject : MonoBehaviour
{
	[Header("BaseObject Properties")]
	public ObscuredInt hp = 1000;//체력

	protected ObscuredInt HealthValue;
	protected HitInfo LastHit;
	protected HitInfo PrimaryHit;
	protected HitInfo SecondaryHit;
	protected Vector3 LastHitDirection;
	protected float LastHitSpeed;
	protected int HitCount;

	protected virtual void OnEnable()
	{
	}

	public ObscuredInt currentHp
	{
		get
		{
			return HealthValue;
		}
	}

	public virtual bool invincible
	{
		get;
		set;
	}

	protected virtual void OnValidate()
	{
	}

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	public virtual void Init()
	{
		HealthValue = hp;
		LastHit = new HitInfo(0);
		PrimaryHit = new HitInfo(0);
		SecondaryHit = new HitInfo(0);
		HitCount = 0;
		invincible = false;
		CancelInvoke();
		StopAllCoroutines();
	}

	public virtual void OnDeactive()
	{
		gameObject.SetActive(false);
	}

	protected virtual void OnDisable()
	{
		CancelInvoke();
		StopAllCoroutines();
	}

	/// <summary>
	/// Returns true to reject the hit. An id of -1 is never deduplicated. Other ids are compared
	/// per slot, primary or secondary: if the last primary id was 5, a new 5 is rejected and a 6 is
	/// accepted.
	/// </summary>
	protected virtual bool CheckBombIdAndInvincible(HitInfo info)
	{
		if (invincible || HealthValue <= 0)
		{
			return true;
		}
		if (info.HitId == -1)
		{
			return false;
		}
		if (info.IsPrimary)
		{
			return info.HitId <= PrimaryHit.HitId;
		}
		return info.HitId <= SecondaryHit.HitId;
	}

	protected virtual bool SaveHitId(HitInfo info)
	{
		if (info.HitId == -1)
		{
			return false;
		}
		LastHit = info;
		if (info.IsPrimary)
		{
			PrimaryHit = info;
			Singleton<StageScoreManager>.Instance.AddPrimaryWeaponHitId(info);
		}
		else
		{
			SecondaryHit = info;
			Singleton<StageScoreManager>.Instance.AddSecondaryWeaponHitId(info);
		}
		return true;
	}

	public virtual bool IsHit(HitInfo info)
	{
		if (CheckBombIdAndInvincible(info))
		{
			return false;
		}
		SaveHitId(info);
		return true;
	}

	public virtual bool OnHit(HitInfo info)
	{
		if (!IsHit(info))
		{
			return false;
		}
		HealthValue -= info.Damage;
		LastHitDirection = info.Direction;
		LastHitSpeed = info.speed;
		HitCount++;
		if (HealthValue <= 0)
		{
			StartDie();
		}
		return true;
	}

	protected virtual void StartDie()
	{
	}

	public HitInfo lastHitInfo
	{
		get
		{
			return LastHit;
		}
	}
}
