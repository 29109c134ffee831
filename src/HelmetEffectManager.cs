/*
 * Turns the equipped helmet's three effect slots into gameplay modifiers and applies them to
 * values the caller passes in. The Instance getter creates the single object on first use and runs
 * Init. Init resets every field to neutral (multipliers 1, chances and reductions 0, grayscale
 * off) and clears the per-weapon list. It then looks up the helmet for Global.Instance.helmetId
 * and feeds each effect/param pair through MakeHelmetEffect. The getters then multiply, subtract
 * or roll Random.value against these fields, so calling Init again re-reads the current helmet.
 */
using UnityEngine;
using System.Collections.Generic;


public class HelmetEffectManager 
{
	/// <summary>
	/// Set only by the Instance getter; HasInstance tests it without triggering creation, which
	/// would read GameData.
	/// </summary>
	private static HelmetEffectManager mInstance = null;

	//光辉
	private float   mGoldRateUp = 1f;
	private float   mExpRateUp = 1f;
	private float   mItemRateUp = 1f;
	/// <summary>
	/// Rate fields like this one are chances compared against Random.value, where 0 never triggers
	/// and 1 always does.
	/// </summary>
	private float   mRefillSecondaryWeaponRate = 0f;
	private float   mPrimaryWeaponDamageRateUp = 1;
	private float   mSecondaryWeaponDamageRateUp = 1;
	private float   mBulletTimeRateUp = 1;
	private float   mMoveSpeedRateUp = 1;
	private bool	mScreenGraycaleEffect = false;
	/// <summary>
	/// A flat amount taken off the retry fuel cost, unlike the multiplier fields.
	/// </summary>
	private int     mRetryFuelCostDecrease = 0;
	private float   mIsFuelRefreeRate = 0;
	private float   mReviveRate = 0;
	private float   mEvadeRate = 0;
	private float   mItemMagnetScaleUp = 1;
	/// <summary>
	/// A fraction removed from install time: 0.25 turns 4 seconds into 3.
	/// </summary>
	private float	mPrimaryWeaponInstallTime=0;
	private float	mSecondaryWeaponInstallTime=0;

	// Type
	private class SpeicalWeaponDamageUp
	{
		public string craftId;//枪械id
		public float damageRateUp;//威力；
		public SpeicalWeaponDamageUp(string targetWeaponId, float damageRate)
		{
			this.craftId = targetWeaponId;
			this.damageRateUp = damageRate;
		}
	}

	/// <summary>
	/// Filled by the SpecialWeaponDamageUp effects; each helmet slot can add one entry.
	/// </summary>
	private List<SpeicalWeaponDamageUp> mSpeicalWeaponDamageUpList = new List<SpeicalWeaponDamageUp>();

	//property
	public static HelmetEffectManager Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new HelmetEffectManager();
				mInstance.Init();
			}
			return mInstance;
		}
	}

	public static bool HasInstance
	{
		get { return mInstance != null; }
	}

	/// <summary>
	/// 随机触发闪避
	/// </summary>
	/// <returns></returns>
	public bool IsEvade()
	{
		// Random.value can return exactly 0, so without this guard a zero rate could still
		// trigger.
		if(mEvadeRate == 0)
			return false;
		else
			return mEvadeRate >= Random.value;
	}
	#region 增幅算式
	/// <summary>
	/// 获得增幅后的速度
	/// </summary>
	/// <param name="speed"></param>
	/// <returns></returns>
	public float GetIncreasedMoveSpeed(float speed)
	{
		return speed * mMoveSpeedRateUp;
	}

	public void Init()
	{
		mGoldRateUp = 1f;
		mExpRateUp = 1f;
		mItemRateUp = 1f;
		mRefillSecondaryWeaponRate = 0f;
		mPrimaryWeaponDamageRateUp = 1;
		mSecondaryWeaponDamageRateUp = 1;
		mBulletTimeRateUp = 1;
		mMoveSpeedRateUp = 1;
		mScreenGraycaleEffect = false;
		mRetryFuelCostDecrease = 0;
		mIsFuelRefreeRate = 0;
		mReviveRate = 0;
		mEvadeRate = 0;
		mItemMagnetScaleUp = 1;
		mPrimaryWeaponInstallTime=0;
		mSecondaryWeaponInstallTime=0;

		mSpeicalWeaponDamageUpList.Clear();
		// The dictionary indexer throws if the helmet id has no entry. Slots apply in order, so a
		// later slot with the same scalar type overwrites an earlier one, while special weapon
		// entries accumulate.
		HelmetInfo helmetInfo = GameData.Instance.m_dicHelmet[Global.Instance.helmetId];
		MakeHelmetEffect(helmetInfo.Effect1, helmetInfo.Param1);
		MakeHelmetEffect(helmetInfo.Effect2, helmetInfo.Param2);
		MakeHelmetEffect(helmetInfo.Effect3, helmetInfo.Param3);
	}

	/// <summary>
	/// 副武器装备时间增幅
	/// </summary>
	/// <param name="installTime"></param>
	public void CalSecondaryWeaponInstallTime(ref float installTime)
	{
		// Example: 4 seconds with a rate of 0.5 gives 2; a rate above 1 would go negative, hence
		// the clamp to 0.
		installTime = installTime - installTime * mSecondaryWeaponInstallTime;
		installTime = Mathf.Max(0, installTime);
	}

	/// <summary>
	/// 主武器装备时间增幅
	/// </summary>
	/// <param name="installTime"></param>
	public void CalPrimaryWeaponInstallTime(ref float installTime)
	{
		installTime = installTime - installTime * mPrimaryWeaponInstallTime;
		installTime = Mathf.Max(0, installTime);
	}

	private void MakeHelmetEffect(string type, string value)
	{
		// An empty type marks an unused slot, and its value is never parsed.
		if (string.IsNullOrEmpty(type)) return;
		// Unrecognised types match no case and are silently ignored. float.Parse throws on text
		// that is not a number in the current culture.
		switch (type)
		{
			case "GoldRateUp":
				mGoldRateUp = float.Parse(value);
				break;
			case "ExpRateUp":
				mExpRateUp = float.Parse(value);
				break;
			case "ItemRateUp":
				mItemRateUp = float.Parse(value);
				break;
			case "RefillSecondaryWeapon":
				mRefillSecondaryWeaponRate = float.Parse(value);
				break;
			case "PrimaryWeaponDamageUp":
				mPrimaryWeaponDamageRateUp = float.Parse(value);
				break;
			case "SecondaryWeaponDamageUp":
				mSecondaryWeaponDamageRateUp = float.Parse(value);
				break;
			case "BulletTimeRate":
				mBulletTimeRateUp = float.Parse(value);
				break;
			case "MoveSpeedRate":
				mMoveSpeedRateUp = float.Parse(value);
				break;
			case "Screen_Grayscale":
				// The param is ignored; the effect's presence alone turns grayscale on.
				mScreenGraycaleEffect = true;
				break;
			case "RetryFuelCostDecrease":
				mRetryFuelCostDecrease = int.Parse(value);
				break;
			case "RetryFuelFreeRate":
				mIsFuelRefreeRate = float.Parse(value);
				break;
			case "ReviveRate":
				mReviveRate = float.Parse(value);
				break;
			case "EvadeRate":
				mEvadeRate = float.Parse(value);
				break;
			case "ItemMagnetScale":
				mItemMagnetScaleUp = float.Parse(value);
				break;
			case "PrimaryWeaponInstallSpeedUp":
				//主武器装备速度增益
				mPrimaryWeaponInstallTime = float.Parse(value);
				break;
			case "SecondaryWeaponInstallSpeedUp":
				//副武器装备速度增益
				mSecondaryWeaponInstallTime = float.Parse(value);
				break;
			case "SpecialWeaponDamageUp10p":
				// Here the param is a weapon id rather than a number, and the percentage is fixed
				// by the effect name.
				mSpeicalWeaponDamageUpList.Add(new SpeicalWeaponDamageUp(value, 1.1f));
				break;
			case "SpecialWeaponDamageUp20p":
				mSpeicalWeaponDamageUpList.Add(new SpeicalWeaponDamageUp(value, 1.2f));
				break;
			case "SpecialWeaponDamageUp30p":
				mSpeicalWeaponDamageUpList.Add(new SpeicalWeaponDamageUp(value, 1.3f));
				break;
			case "SpecialWeaponDamageUp40p":
				mSpeicalWeaponDamageUpList.Add(new SpeicalWeaponDamageUp(value, 1.4f));
				break;
			case "SpecialWeaponDamageUp50p":
				mSpeicalWeaponDamageUpList.Add(new SpeicalWeaponDamageUp(value, 1.5f));
				break;
		}
	}

	/// <summary>
	/// 获得增幅后的金币数
	/// </summary>
	/// <param name="gold"></param>
	/// <returns></returns>
	public int GetIncreasedGold(int gold)
	{
		// RoundToInt rounds halves to even: 10 gold at 1.25 gives 12.5, which becomes 12.
		return Mathf.RoundToInt(gold * mGoldRateUp);
	}

	/// <summary>
	/// 获得增幅后的磁铁范围
	/// </summary>
	/// <returns></returns>
	public float GetItemMagnetScale()
	{
		return mItemMagnetScaleUp;
	}

	/// <summary>
	/// 获得增幅后的子弹时间
	/// </summary>
	/// <returns></returns>
	public float GetIncreasedBulletTime(float bulletTime)
	{
		return bulletTime * mBulletTimeRateUp;
	}

	/// <summary>
	/// 获得增幅后的经验值
	/// </summary>
	/// <param name="exp"></param>
	/// <returns></returns>
	public int GetIncreasedExp(int exp)
	{
		return Mathf.RoundToInt(exp * mExpRateUp);
	}

	/// <summary>
	/// 获得增幅后道具掉落数量
	/// </summary>
	/// <returns></returns>
	public int GetIncreasedItemCount(int dropCount)
	{
		return Mathf.RoundToInt(dropCount * mItemRateUp);
	}

	/// <summary>
	/// 触发补充副武器
	/// </summary>
	/// <returns></returns>
	public bool RefillSecondaryWeapon()
	{
		if (mRefillSecondaryWeaponRate == 0)
			return false;
		else
			return mRefillSecondaryWeaponRate >= Random.value;
	}

	/// <summary>
	/// 主武器伤害增幅
	/// </summary>
	/// <param name="damage"></param>
	/// <returns></returns>
	public int GetIncreasedPrimaryWeaponDamage(int damage,string weaponId)
	{
		// Both multipliers stack: damage 100 with a primary rate of 1.2 and a matching 1.1 special
		// entry gives 132.
		return Mathf.RoundToInt(damage * mPrimaryWeaponDamageRateUp * GetIncreaseSpeicalWeaponDamageRate(weaponId));
	}

	/// <summary>
	/// 副武器伤害增幅
	/// </summary>
	/// <param name="damage"></param>
	/// <returns></returns>
	public int GetIncreasedSecondaryWeaponDamage(int damage, string weaponId)
	{
		return Mathf.RoundToInt(damage * mSecondaryWeaponDamageRateUp * GetIncreaseSpeicalWeaponDamageRate(weaponId));
	}
	#endregion

	/// <summary>
	/// 子增幅
	/// </summary>
	/// <param name="weaponId"></param>
	/// <returns></returns>
	private float GetIncreaseSpeicalWeaponDamageRate(string weaponId)
	{
		foreach (var speicalWeaponDamageUp in mSpeicalWeaponDamageUpList)
		{
			// The first entry with a matching id wins, so a later entry for the same weapon has no
			// effect.
			if (speicalWeaponDamageUp.craftId == weaponId)
				return speicalWeaponDamageUp.damageRateUp;
		}
		// Weapons without an entry keep their damage unchanged.
		return 1;
	}


	#region 重试相关
	/// <summary>
	/// 获得增幅后消耗的燃料
	/// </summary>
	/// <param name="fuelCost"></param>
	/// <returns></returns>
	public int GetDecreasedRetryFuelCost(int fuelCost)
	{
		// Example: cost 3 with a decrease of 5 yields 0, never a negative cost.
		return Mathf.Max(0, fuelCost - mRetryFuelCostDecrease);
	}

	/// <summary>
	/// 是否免除重试燃料消耗
	/// </summary>
	/// <returns></returns>
	public bool IsRetryFuelFree()
	{
		// With unlimited fuel, no roll is made and the method reports false.
		if (Global.Instance.IsUnlimitedFuel())
			return false;
		// The > 0 test plays the same role as the zero guards in IsEvade and IsRevive.
		return mIsFuelRefreeRate > 0 && mIsFuelRefreeRate >= Random.value;
	}
	#endregion 重试相关
	/// <summary>
	/// 是否触发复活
	/// </summary>
	/// <returns></returns>
	public bool IsRevive()
	{
		// The zero guard keeps a rate of 0 from triggering when Random.value returns exactly 0.
		if (mReviveRate == 0)
			return false;
		else
			return mReviveRate >= Random.value;
	}

	/// <summary>
	/// 画面是否灰度滤镜
	/// </summary>
	/// <returns></returns>
	public bool ScreenGraycale()
	{
		return mScreenGraycaleEffect;
	}
	//end
}
