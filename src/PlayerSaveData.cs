/*
 * Holds the player's persistent progress: currencies, fuel, experience, play time, cloud save
 * metadata, daily box, shop and pack timers, licensing, funnel, agreements and boss rush state.
 * Most counters and flags use anti-cheat obscured types, while the timestamps stay plain DateTime
 * or long. GetObjectData copies every field into a SerializationInfo under a string key.
 */
using System;
using System.Runtime.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerSaveData
{
    /// <summary>
    /// The only obscured field converted with ToString() before saving; the other obscured values
    /// are passed to AddValue as they are.
    /// </summary>
    public ObscuredString userId;
    public ObscuredInt totalGold;
    public ObscuredInt platinumCoin;
    public ObscuredInt cashCoin;
    public ObscuredInt fuel;
    public DateTime fuelChargeTime;

    public ObscuredInt exp;
    public ObscuredInt level;

    // ************** play time
    public long totalPlayTime;

    // ************** cloud save
    public string cloudSaveDescription;
    /// <summary>
    /// A plain long, unlike the obscured counters, so it is stored without conversion.
    /// </summary>
    public long cloudSaveTimestamp;

    // ************** daily box
    public ObscuredInt dailyBoxCount;
    public ObscuredInt totalDailyBoxCount;
    public DateTime dailyBoxChargeTime;
    public ObscuredBool isOpenDailyBoxMenu;

    // ************** shop schematic
    public DateTime shopSchematicStartTime;

    // ********************* rookie pack
    public DateTime rookiePackStartTime;
    public ObscuredBool isRookiePackStarted;
    public ObscuredBool isUltimatePackStarted;
    public ObscuredBool isKillerPackStarted;

    // ********************* cobra pack
    public DateTime cobraPackStartTime;
    public ObscuredBool isCobraPackStarted;

    // ********************* diego pack
    public DateTime diegoPackStartTime;
    public ObscuredBool isDiegoPackStarted;

    public ObscuredInt appLicensingState;

    // ******************************** Funnel
    public ObscuredInt funnelStep;

    public ObscuredBool isUnlimitedFuel;

    public ObscuredBool userAgreements;
    public ObscuredBool checkUnderAge;

    public ObscuredInt bossRushHighStage1;
    public ObscuredInt bossRushHighStage2;

    // Boss Rush
    public ObscuredBool isOpenBossRushMenu;

    // Last cleared stage id
    public string lastClearedStageId;

    // User agreements update version
    public ObscuredInt userAgreementsUpdateVersion;

    /// <summary>
    /// Values are read back by exact key string, so each key here has to stay as written for data
    /// that is already saved to load.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("userId", userId.ToString());
        info.AddValue("totalGold", totalGold);
        info.AddValue("platinumCoin", platinumCoin);
        info.AddValue("cashCoin", cashCoin);
        info.AddValue("fuel", fuel);
        info.AddValue("fuelChargeTime", fuelChargeTime);
        info.AddValue("exp", exp);
        info.AddValue("level", level);
        info.AddValue("totalPlayTime", totalPlayTime);
        // AddValue accepts a null string, so an unset description is saved as null.
        info.AddValue("cloudSaveDescription", cloudSaveDescription);
        info.AddValue("cloudSaveTimestamp", cloudSaveTimestamp);
        info.AddValue("dailyBoxCount", dailyBoxCount);
        info.AddValue("totalDailyBoxCount", totalDailyBoxCount);
        info.AddValue("dailyBoxChargeTime", dailyBoxChargeTime);
        info.AddValue("isOpenDailyBoxMenu", isOpenDailyBoxMenu);
        info.AddValue("shopSchematicStartTime", shopSchematicStartTime);
        info.AddValue("rookiePackStartTime", rookiePackStartTime);
        info.AddValue("isRookiePackStarted", isRookiePackStarted);
        info.AddValue("isUltimatePackStarted", isUltimatePackStarted);
        info.AddValue("isKillerPackStarted", isKillerPackStarted);
        info.AddValue("cobraPackStartTime", cobraPackStartTime);
        info.AddValue("isCobraPackStarted", isCobraPackStarted);
        info.AddValue("diegoPackStartTime", diegoPackStartTime);
        info.AddValue("isDiegoPackStarted", isDiegoPackStarted);
        info.AddValue("appLicensingState", appLicensingState);

        info.AddValue("funnelStep", funnelStep);
        info.AddValue("isUnlimitedFuel", isUnlimitedFuel);
        info.AddValue("userAgreements", userAgreements);
        info.AddValue("checkUnderAge", checkUnderAge);

        // The keys differ from the field names: bossRushHighStage1 is saved under
        // "bossRushHighStage5" and bossRushHighStage2 under "bossRushHighStage7", so a reader must
        // use those keys.
        info.AddValue("bossRushHighStage5", bossRushHighStage1);
        info.AddValue("bossRushHighStage7", bossRushHighStage2);
        info.AddValue("isOpenBossRushMenu", isOpenBossRushMenu);
        info.AddValue("lastClearedStageId", lastClearedStageId);
        info.AddValue("userAgreementsUpdateVersion", userAgreementsUpdateVersion);
    }
}
