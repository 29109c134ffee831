/*
 * Carries one hit's damage, position, direction and speed, plus flags read by receivers such as
 * BaseObject. Being a class, an assigned instance is shared, not copied.
 */
using UnityEngine;

public class HitInfo
{
	public int Damage;
	public Vector3 position;
	public Vector3 Direction;
	public float speed;
	/// <summary>
	/// -1 means untracked: BaseObject skips its duplicate check, and only the full constructor
	/// looks up the weapon slot.
	/// </summary>
	public int HitId = -1;
	public bool IsContinuous;
	public bool IsPrimary = true;
	public string WeaponId = string.Empty;
	public bool IsPoison;
	public bool isOnlyCheck;
	public bool notChangeHitState;
	public bool isTimeOut;
	public bool isClear;
	public bool isPullBack;
	public bool isFromWarning;
	public bool isShield;

	public HitInfo(int damage)
	{
		Damage = damage;
		position = Vector3.zero;
		Direction = Vector3.zero;
		speed = 0f;
	}

	public HitInfo(int damage, Vector3 position)
	{
		Damage = damage;
		this.position = position;
		Direction = Vector3.zero;
		speed = 0f;
	}

	public HitInfo(int damage, Vector3 position, Vector3 direction, float speed)
	{
		Damage = damage;
		this.position = position;
		Direction = direction;
		this.speed = speed;
	}

	public HitInfo(int damage, Vector3 position, Vector3 direction, float speed, int hitId, string weaponId, bool isContinuous = false, bool isPoison = false)
	{
		Damage = damage;
		this.position = position;
		Direction = direction;
		this.speed = speed;
		HitId = hitId;
		IsContinuous = isContinuous;
		WeaponId = weaponId;
		IsPoison = isPoison;
		// Weapons found in GameData count as primary when their type is "Primary". JetSkiGun is
		// primary without an entry, and any other unknown id counts as secondary.
		if (hitId != -1)
		{
			if (GameData.Instance.m_dicWeapon.ContainsKey(weaponId))
			{
				IsPrimary = (GameData.Instance.m_dicWeapon[weaponId].weaponType == "Primary");
			}
			else if (weaponId == "JetSkiGun")
			{
				IsPrimary = true;
			}
			else
			{
				IsPrimary = false;
			}
		}
	}
}
