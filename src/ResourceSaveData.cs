/*
 * Collects the player's account-wide state: currencies, fuel and its recharge time, experience and
 * level, play time, cloud-save metadata, daily box counters, timed shop-pack flags and start
 * times, licensing and agreement state, boss-rush bests and the last cleared stage. GetObjectData
 * writes every field under a key equal to its name. The private constructor reads each key back by
 * name, so its reads need not follow the write order. Obscured fields are unwrapped with casts or
 * ToString before writing and rewrapped by implicit conversion when read.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class ResourceSaveData : ISerializable
{
	/// <summary>
	/// ObscuredInt keeps its value encoded in memory and converts implicitly to and from int, which
	/// the reads and writes below rely on.
	/// </summary>
	public ObscuredInt totalGold;

	public ObscuredInt platinumCoin;

	public ObscuredInt cashCoin;

	public ObscuredInt fuel;

	/// <summary>
	/// The DateTime fields are not obscured; they are passed to AddValue as DateTime values and
	/// read back with TryGetValue_Struct&lt;DateTime&gt;.
	/// </summary>
	public DateTime fuelChargeTime;

	public ObscuredInt exp;

	public ObscuredInt level;

	/// <summary>
	/// totalPlayTime and cloudSaveTimestamp are plain longs, written as long and read with
	/// TryGetValue_Struct&lt;long&gt;.
	/// </summary>
	public long totalPlayTime;

	/// <summary>
	/// This is a plain string and may be null; it is written as it is and read back through
	/// TryGetValue_Class.
	/// </summary>
	public string cloudSaveDescription;

	public long cloudSaveTimestamp;

	public ObscuredInt dailyBoxCount;

	public ObscuredInt totalDailyBoxCount;

	public DateTime dailyBoxChargeTime;

	public ObscuredBool isOpenDailyBoxMenu;

	public DateTime shopSchematicStartTime;

	public DateTime rookiePackStartTime;

	public ObscuredBool isRookiePackStarted;

	public ObscuredBool isUltimatePackStarted;

	public ObscuredBool isKillerPackStarted;

	public DateTime cobraPackStartTime;

	public ObscuredBool isCobraPackStarted;

	public DateTime diegoPackStartTime;

	public ObscuredBool isDiegoPackStarted;

	public ObscuredInt appLicensingState;

	public ObscuredInt funnelStep;

	public ObscuredBool isUnlimitedFuel;

	public ObscuredBool userAgreements;

	public ObscuredBool checkUnderAge;

	public ObscuredInt bossRushHighStage1;

	public ObscuredInt bossRushHighStage2;

	public ObscuredBool isOpenBossRushMenu;

	public string lastClearedStageId;

	public ObscuredInt userAgreementsUpdateVersion;

	/// <summary>
	/// Field initializers run in every constructor, including the private deserializing one. A new
	/// object therefore starts with SystemInfo.deviceUniqueIdentifier, and a loaded one then
	/// overwrites that value with the stored "userId".
	/// </summary>
	public ObscuredString userId = SystemInfo.deviceUniqueIdentifier;

	public ResourceSaveData()
	{
	}

	private ResourceSaveData(SerializationInfo info, StreamingContext context)
	{
		this.userId = Global.TryGetValue_Class<string>(info, "userId");
		this.totalGold = Global.TryGetValue_Struct<int>(info, "totalGold");
		this.platinumCoin = Global.TryGetValue_Struct<int>(info, "platinumCoin");
		this.cashCoin = Global.TryGetValue_Struct<int>(info, "cashCoin");
		this.fuel = Global.TryGetValue_Struct<int>(info, "fuel");
		this.fuelChargeTime = Global.TryGetValue_Struct<DateTime>(info, "fuelChargeTime");
		this.exp = Global.TryGetValue_Struct<int>(info, "exp");
		this.level = Global.TryGetValue_Struct<int>(info, "level");
		this.totalPlayTime = Global.TryGetValue_Struct<long>(info, "totalPlayTime");
		this.cloudSaveDescription = Global.TryGetValue_Class<string>(info, "cloudSaveDescription");
		this.cloudSaveTimestamp = Global.TryGetValue_Struct<long>(info, "cloudSaveTimestamp");
		this.dailyBoxCount = Global.TryGetValue_Struct<int>(info, "dailyBoxCount");
		this.totalDailyBoxCount = Global.TryGetValue_Struct<int>(info, "totalDailyBoxCount");
		this.dailyBoxChargeTime = Global.TryGetValue_Struct<DateTime>(info, "dailyBoxChargeTime");
		// ObscuredBool fields are read as bool and wrapped again by implicit conversion when
		// assigned.
		this.isOpenDailyBoxMenu = Global.TryGetValue_Struct<bool>(info, "isOpenDailyBoxMenu");
		this.shopSchematicStartTime = Global.TryGetValue_Struct<DateTime>(info, "shopSchematicStartTime");
		this.rookiePackStartTime = Global.TryGetValue_Struct<DateTime>(info, "rookiePackStartTime");
		this.isRookiePackStarted = Global.TryGetValue_Struct<bool>(info, "isRookiePackStarted");
		this.isUltimatePackStarted = Global.TryGetValue_Struct<bool>(info, "isUltimatePackStarted");
		this.isKillerPackStarted = Global.TryGetValue_Struct<bool>(info, "isKillerPackStarted");
		this.cobraPackStartTime = Global.TryGetValue_Struct<DateTime>(info, "cobraPackStartTime");
		this.isCobraPackStarted = Global.TryGetValue_Struct<bool>(info, "isCobraPackStarted");
		this.diegoPackStartTime = Global.TryGetValue_Struct<DateTime>(info, "diegoPackStartTime");
		this.isDiegoPackStarted = Global.TryGetValue_Struct<bool>(info, "isDiegoPackStarted");
		this.appLicensingState = Global.TryGetValue_Struct<int>(info, "appLicensingState");
		this.funnelStep = Global.TryGetValue_Struct<int>(info, "funnelStep");
		this.isUnlimitedFuel = Global.TryGetValue_Struct<bool>(info, "isUnlimitedFuel");
		this.userAgreements = Global.TryGetValue_Struct<bool>(info, "userAgreements");
		this.checkUnderAge = Global.TryGetValue_Struct<bool>(info, "checkUnderAge");
		this.bossRushHighStage1 = Global.TryGetValue_Struct<int>(info, "bossRushHighStage1");
		this.bossRushHighStage2 = Global.TryGetValue_Struct<int>(info, "bossRushHighStage2");
		this.isOpenBossRushMenu = Global.TryGetValue_Struct<bool>(info, "isOpenBossRushMenu");
		// lastClearedStageId stays a plain string and, like cloudSaveDescription, is read through
		// TryGetValue_Class.
		this.lastClearedStageId = Global.TryGetValue_Class<string>(info, "lastClearedStageId");
		this.userAgreementsUpdateVersion = Global.TryGetValue_Struct<int>(info, "userAgreementsUpdateVersion");
	}

	/// <summary>
	/// Adding a field needs both a read in the private constructor and a write here, under the same
	/// key and the same plain type.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		// ToString unwraps the ObscuredString, so the stream holds an ordinary string that
		// TryGetValue_Class<string> can read.
		info.AddValue("userId", this.userId.ToString());
		// The explicit (int) casts make the stream store plain ints, which is the type the
		// constructor's TryGetValue_Struct<int> calls ask for.
		info.AddValue("totalGold", (int)this.totalGold);
		info.AddValue("platinumCoin", (int)this.platinumCoin);
		info.AddValue("cashCoin", (int)this.cashCoin);
		info.AddValue("fuel", (int)this.fuel);
		info.AddValue("fuelChargeTime", this.fuelChargeTime);
		info.AddValue("exp", (int)this.exp);
		info.AddValue("level", (int)this.level);
		info.AddValue("totalPlayTime", this.totalPlayTime);
		info.AddValue("cloudSaveDescription", this.cloudSaveDescription);
		info.AddValue("cloudSaveTimestamp", this.cloudSaveTimestamp);
		info.AddValue("dailyBoxCount", (int)this.dailyBoxCount);
		info.AddValue("totalDailyBoxCount", (int)this.totalDailyBoxCount);
		info.AddValue("dailyBoxChargeTime", this.dailyBoxChargeTime);
		// The (bool) casts do the same for the ObscuredBool flags, matching
		// TryGetValue_Struct<bool> on load.
		info.AddValue("isOpenDailyBoxMenu", (bool)this.isOpenDailyBoxMenu);
		info.AddValue("shopSchematicStartTime", this.shopSchematicStartTime);
		info.AddValue("rookiePackStartTime", this.rookiePackStartTime);
		info.AddValue("isRookiePackStarted", (bool)this.isRookiePackStarted);
		info.AddValue("isUltimatePackStarted", (bool)this.isUltimatePackStarted);
		info.AddValue("isKillerPackStarted", (bool)this.isKillerPackStarted);
		info.AddValue("cobraPackStartTime", this.cobraPackStartTime);
		info.AddValue("isCobraPackStarted", (bool)this.isCobraPackStarted);
		info.AddValue("diegoPackStartTime", this.diegoPackStartTime);
		info.AddValue("isDiegoPackStarted", (bool)this.isDiegoPackStarted);
		info.AddValue("appLicensingState", (int)this.appLicensingState);
		info.AddValue("funnelStep", (int)this.funnelStep);
		info.AddValue("isUnlimitedFuel", (bool)this.isUnlimitedFuel);
		info.AddValue("userAgreements", (bool)this.userAgreements);
		info.AddValue("checkUnderAge", (bool)this.checkUnderAge);
		info.AddValue("bossRushHighStage1", (int)this.bossRushHighStage1);
		info.AddValue("bossRushHighStage2", (int)this.bossRushHighStage2);
		info.AddValue("isOpenBossRushMenu", (bool)this.isOpenBossRushMenu);
		info.AddValue("lastClearedStageId", this.lastClearedStageId);
		info.AddValue("userAgreementsUpdateVersion", (int)this.userAgreementsUpdateVersion);
	}
}
