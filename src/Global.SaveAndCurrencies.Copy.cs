/*
 * Loads, checks and saves the player's progress as one JSON string per category. Each string sits
 * under a fixed key, stored both in ObscuredPrefs and in the cloudSaveData map. Loading reads
 * prefs (LoadData) or a cloud dictionary (LoadFromCloudData) into the save fields, then runs
 * ValidateData and ApplyData in that order. Each Save method serializes one field and writes it
 * through SavePrefsAndSetCloudData, so the cloud map holds the last saved JSON. Fuel and daily
 * boxes are worked out from time elapsed since a stored timestamp, which spending and gaining
 * move. Apart from GetFuel, the currency, fuel and level methods here call no Save method
 * directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class Global {
    private void LoadData() {
        // The key strings used here must match those passed to SavePrefsAndSetCloudData by the
        // Save methods, or a saved category is never read back. Each field is filled through ref,
        // so DeserializeObject decides what a field holds when a key has no stored data.
        DeserializeObject<ResourceSaveData>(ref resourceSaveData, LoadPrefsAndSetCloudData("Resources"));
        DeserializeObject<Dictionary<string, DifficultySaveData>>(ref difficultySaveData, LoadPrefsAndSetCloudData("Difficulties"));
        DeserializeObject<OptionSaveData>(ref optionSaveData, LoadPrefsAndSetCloudData("Options"));
        DeserializeObject<Dictionary<string, int>>(ref logSaveData, LoadPrefsAndSetCloudData("Logs"));
        DeserializeObject<Dictionary<string, HelmetSaveData>>(ref helmetSaveData, LoadPrefsAndSetCloudData("Helmets"));
        DeserializeObject<Dictionary<string, ItemSaveData>>(ref itemSaveData, LoadPrefsAndSetCloudData("Items"));
        DeserializeObject<Dictionary<string, WeaponSaveData>>(ref weaponSaveData, LoadPrefsAndSetCloudData("Weapons"));
        DeserializeObject<Dictionary<string, StageSaveData>>(ref stageSaveData, LoadPrefsAndSetCloudData("Stages"));
        DeserializeObject<Dictionary<string, BonusStageSaveData>>(ref bonusStageSaveData, LoadPrefsAndSetCloudData("BonusStages"));
        DeserializeObject<Dictionary<string, ChapterSaveData>>(ref chapterSaveData, LoadPrefsAndSetCloudData("Chapters"));
        DeserializeObject<Dictionary<string, AchievementSaveData>>(ref achievementSaveData, LoadPrefsAndSetCloudData("Achievements"));
        DeserializeObject<Dictionary<string, MenuDialogueSaveData>>(ref menuDialogueSaveData, LoadPrefsAndSetCloudData("MenuDialogues"));
        DeserializeObject<Dictionary<string, ShopSchematicSaveData>>(ref shopSchematicSaveData, LoadPrefsAndSetCloudData("ShopSchematics"));
        DeserializeObject<List<string>>(ref mandatoryRadioDialogueList, LoadPrefsAndSetCloudData("MandatoryRadioDialogues"));
        DeserializeObject<List<string>>(ref receiptTransactionList, LoadPrefsAndSetCloudData("ReceiptTransactionList"));
        // Validation runs before ApplyData, so corrected values are the ones applied.
        ValidateData();
        ApplyData();
    }

    private void LoadFromCloudData(Dictionary<string, string> cloudData) {
        // Only keys present in cloudData replace the in-memory fields. A category missing from the
        // cloud keeps its current value instead of being reset. A null cloudData throws at the
        // first ContainsKey.
        if (cloudData.ContainsKey("Resources")) {
            DeserializeObject<ResourceSaveData>(ref resourceSaveData, cloudData["Resources"]);
        }
        if (cloudData.ContainsKey("Difficulties")) {
            DeserializeObject<Dictionary<string, DifficultySaveData>>(ref difficultySaveData, cloudData["Difficulties"]);
        }
        if (cloudData.ContainsKey("Options")) {
            DeserializeObject<OptionSaveData>(ref optionSaveData, cloudData["Options"]);
        }
        if (cloudData.ContainsKey("Logs")) {
            DeserializeObject<Dictionary<string, int>>(ref logSaveData, cloudData["Logs"]);
        }
        if (cloudData.ContainsKey("Helmets")) {
            DeserializeObject<Dictionary<string, HelmetSaveData>>(ref helmetSaveData, cloudData["Helmets"]);
        }
        if (cloudData.ContainsKey("Items")) {
            DeserializeObject<Dictionary<string, ItemSaveData>>(ref itemSaveData, cloudData["Items"]);
        }
        if (cloudData.ContainsKey("Weapons")) {
            DeserializeObject<Dictionary<string, WeaponSaveData>>(ref weaponSaveData, cloudData["Weapons"]);
        }
        if (cloudData.ContainsKey("Stages")) {
            DeserializeObject<Dictionary<string, StageSaveData>>(ref stageSaveData, cloudData["Stages"]);
        }
        if (cloudData.ContainsKey("BonusStages")) {
            DeserializeObject<Dictionary<string, BonusStageSaveData>>(ref bonusStageSaveData, cloudData["BonusStages"]);
        }
        if (cloudData.ContainsKey("Chapters")) {
            DeserializeObject<Dictionary<string, ChapterSaveData>>(ref chapterSaveData, cloudData["Chapters"]);
        }
        if (cloudData.ContainsKey("Achievements")) {
            DeserializeObject<Dictionary<string, AchievementSaveData>>(ref achievementSaveData, cloudData["Achievements"]);
        }
        if (cloudData.ContainsKey("MenuDialogues")) {
            DeserializeObject<Dictionary<string, MenuDialogueSaveData>>(ref menuDialogueSaveData, cloudData["MenuDialogues"]);
        }
        if (cloudData.ContainsKey("ShopSchematics")) {
            DeserializeObject<Dictionary<string, ShopSchematicSaveData>>(ref shopSchematicSaveData, cloudData["ShopSchematics"]);
        }
        if (cloudData.ContainsKey("MandatoryRadioDialogues")) {
            DeserializeObject<List<string>>(ref mandatoryRadioDialogueList, cloudData["MandatoryRadioDialogues"]);
        }
        if (cloudData.ContainsKey("ReceiptTransactionList")) {
            DeserializeObject<List<string>>(ref receiptTransactionList, cloudData["ReceiptTransactionList"]);
        }
        // Same closing sequence as LoadData, so cloud data is checked and applied the same way as
        // local data.
        ValidateData();
        ApplyData();
    }

    /// <summary>
    /// Recomputes the level from stored exp. If it disagrees with level, it reports the
    /// "Hacker_LevelExp" analytics event, logs a warning and overwrites the saved level with the
    /// computed one.
    /// </summary>
    private void ValidateLevelAndExp() {
        int newLevel = (int)GetLevelFromExp(resourceSaveData.exp);
        if (newLevel != (int)level) {
            UnityAnalytics.Instance.CustomEvent("Hacker_LevelExp");
            Debug.LogWarning("Player level(" + level + ") and exp(" + resourceSaveData.exp + ") are not mached.");
            resourceSaveData.level = newLevel;
        }
    }

    private void ApplyAudioOptions() {
        PlaySound(soundOn);
        PlayMusic(musicOn);
    }

    /// <summary>
    /// Walks the level table, skipping key 0. It returns the key of the first entry whose
    /// requiredExp is above exp; if none is, it returns the count of entries walked. The result
    /// relies on entries coming in ascending key order. Example with requiredExp 0, 100 and 300 for
    /// keys 1, 2 and 3, and exp 150: key 1 gives 1, key 2 gives 2, and key 3 (300 &gt; 150) returns
    /// 3. With exp 500 the loop ends at 3. An empty table gives 0.
    /// </summary>
    private ObscuredInt GetLevelFromExp(ObscuredInt exp) {
        int result = 0;
        LevelInfo levelInfo;
        using (var enumerator = GameData.Instance.m_dicLevel.GetEnumerator()) {
            while (enumerator.MoveNext()) {
                var pair = enumerator.Current;
                if (pair.Key == 0) {
                    continue;
                }
                levelInfo = pair.Value;
                if (levelInfo.requiredExp > (int)exp) {
                    result = pair.Key;
                    break;
                }
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// SaveResources and SaveDifficulties each call SaveLogs as well, so logs are written more than
    /// once here. That is harmless because each write replaces the same key.
    /// </summary>
    public void SaveAll() {
        SaveResources();
        SaveDifficulties();
        SaveOptions();
        SaveHelmets();
        SaveItems();
        SaveWeapons();
        SaveStages();
        SaveChapters();
        SaveLogs();
        SaveAchievements();
        SaveMenuDialogues();
        SaveShopSchematics();
        SaveBonusStages();
        SaveMandatoryRadioDialogueList();
        SaveReceiptTransactionList();
    }

    /// <summary>
    /// Writes the JSON to encrypted prefs and mirrors the same string into cloudSaveData. This
    /// keeps the map in step with what LoadData would read locally.
    /// </summary>
    private void SavePrefsAndSetCloudData(string key, string data) {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(key, data);
        SetCloudData(key, data);
    }

    /// <summary>
    /// Inserts the key or replaces its value. It only updates the in-memory map and does not touch
    /// prefs.
    /// </summary>
    public void SetCloudData(string key, string data) {
        if (cloudSaveData.ContainsKey(key)) {
            cloudSaveData[key] = data;
        } else {
            cloudSaveData.Add(key, data);
        }
    }

    public void SaveResources() {
        // Runs before serializing, so any change IncreaseTotalPlayTime makes to resourceSaveData
        // is in the saved JSON.
        IncreaseTotalPlayTime();
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(resourceSaveData);
        SavePrefsAndSetCloudData("Resources", data);
        SaveLogs();
    }

    public void SaveDifficulties() {
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(difficultySaveData);
        SavePrefsAndSetCloudData("Difficulties", data);
        SaveLogs();
    }

    public void SaveOptions() {
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(optionSaveData);
        SavePrefsAndSetCloudData("Options", data);
    }

    public void SaveLogs() {
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(logSaveData);
        SavePrefsAndSetCloudData("Logs", data);
    }

    public void SaveHelmets() {
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(helmetSaveData);
        SavePrefsAndSetCloudData("Helmets", data);
    }

    public void SaveItems() {
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(itemSaveData);
        SavePrefsAndSetCloudData("Items", data);
    }

    public void SaveStages() {
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(stageSaveData);
        SavePrefsAndSetCloudData("Stages", data);
    }

    public void SaveBonusStages() {
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(bonusStageSaveData);
        SavePrefsAndSetCloudData("BonusStages", data);
    }

    public void SaveChapters() {
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(chapterSaveData);
        SavePrefsAndSetCloudData("Chapters", data);
    }

    public void SaveAchievements() {
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(achievementSaveData);
        SavePrefsAndSetCloudData("Achievements", data);
    }

    private void SaveMenuDialogues() {
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(menuDialogueSaveData);
        SavePrefsAndSetCloudData("MenuDialogues", data);
    }

    public void SaveShopSchematics() {
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(shopSchematicSaveData);
        SavePrefsAndSetCloudData("ShopSchematics", data);
    }

    public void SaveReceiptTransactionList() {
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(receiptTransactionList);
        SavePrefsAndSetCloudData("ReceiptTransactionList", data);
    }

    public void SaveMandatoryRadioDialogueList() {
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(mandatoryRadioDialogueList);
        SavePrefsAndSetCloudData("MandatoryRadioDialogues", data);
    }

    /// <summary>
    /// The map serialized here contains only what has passed through SetCloudData. Values changed
    /// in memory since their last Save call are not included.
    /// </summary>
    public string GetEncryptedCloudData(string key) {
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(cloudSaveData);
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredString.EncryptDecrypt(data, key);
    }

    public void IncreaseTotalGold(ObscuredInt amount) {
        // The sum is done in long so it cannot wrap. For example, 2,147,483,000 plus 1,000 is
        // 2,147,484,000, which is clamped to int.MaxValue. The log still records the full
        // requested amount.
        if ((long)(int)resourceSaveData.totalGold + (int)amount > 2147483647) {
            resourceSaveData.totalGold = 2147483647;
        } else {
            resourceSaveData.totalGold += amount;
        }
        IncreaseLog("GainGold", amount, string.Empty);
    }

    public void DecreaseTotalGold(ObscuredInt amount) {
        // Gold is floored at zero. As with the increase, the log records the requested amount, not
        // the amount actually removed.
        if (resourceSaveData.totalGold - amount >= 0) {
            resourceSaveData.totalGold -= amount;
        } else {
            resourceSaveData.totalGold = 0;
        }
        IncreaseLog("UseGold", amount, string.Empty);
    }

    public void IncreasePlatinumCoin(ObscuredInt amount) {
        if ((long)(int)resourceSaveData.platinumCoin + (int)amount > 2147483647) {
            resourceSaveData.platinumCoin = 2147483647;
        } else {
            resourceSaveData.platinumCoin += amount;
        }
    }

    /// <summary>
    /// platinumCoin is the total balance, and cashCoin is the paid share inside it. The paid share
    /// is spent first, and the paid part is returned. Example: platinum 50, cash 20, spend 30:
    /// DecreaseCashCoin returns 20 and cash becomes 0; platinum becomes 20; the method returns 20.
    /// </summary>
    public ObscuredInt DecreasePlatinumCoin(ObscuredInt amount) {
        int newAmount = DecreaseCashCoin(amount);
        if (resourceSaveData.platinumCoin - amount >= 0) {
            resourceSaveData.platinumCoin -= amount;
        } else {
            resourceSaveData.platinumCoin = 0;
        }
        return newAmount;
    }

    /// <summary>
    /// Paid coins are added to both counters, so platinumCoin minus cashCoin gives the free coins,
    /// as reported in RewardLevelUp. Only the platinum total is clamped at int.MaxValue.
    /// </summary>
    public void IncreaseCashCoin(ObscuredInt amount) {
        resourceSaveData.cashCoin += amount;
        IncreasePlatinumCoin(amount);
    }

    /// <summary>
    /// Returns how much of amount came from cash coins, capped at the cash balance, and floors
    /// cashCoin at zero.
    /// </summary>
    private ObscuredInt DecreaseCashCoin(ObscuredInt amount) {
        int retAmount = 0;
        if (resourceSaveData.cashCoin - amount >= 0) {
            retAmount = amount;
            resourceSaveData.cashCoin -= amount;
        } else {
            retAmount = resourceSaveData.cashCoin;
            resourceSaveData.cashCoin = 0;
        }
        return retAmount;
    }

    private bool LevelUp() {
        // The table includes key 0, so the highest reachable level is the count minus one. At or
        // above it, the level is clamped, nothing is rewarded and false is returned.
        int maxLevel = GameData.Instance.m_dicLevel.Count - 1;
        if (resourceSaveData.level >= maxLevel) {
            resourceSaveData.level = maxLevel;
            return false;
        }
        // The increment happens before RewardLevelUp, which reads table rows by level.
        resourceSaveData.level++;
        RewardLevelUp();
        IncreaseLog("Level", 1, string.Empty);
        return true;
    }

    private void RewardLevelUp() {
        // Levelling up refills fuel to the row's maxFuel without moving fuelChargeTime. GetFuel's
        // full-tank branch then returns this value directly.
        resourceSaveData.fuel = GameData.Instance.m_dicLevel[(int)level].maxFuel;
        if (GameData.Instance.m_dicLevel[(int)level].rewardGold > 0) {
            IncreaseTotalGold(GameData.Instance.m_dicLevel[(int)level].rewardGold);
            GlobalUi.Instance.spectrum.EconomySourceEvent("hub", "account_level_up", string.Empty, "gold", GameData.Instance.m_dicLevel[(int)level].rewardGold, (int)totalGold);
        }
        if (GameData.Instance.m_dicLevel[(int)level].rewardPlatinumCoin > 0) {
            IncreasePlatinumCoin(GameData.Instance.m_dicLevel[(int)level].rewardPlatinumCoin);
            // The balance reported here is the free-coin part, total platinum minus paid cash
            // coins.
            GlobalUi.Instance.spectrum.EconomySourceEvent("hub", "account_level_up", string.Empty, "blue_coin_free", GameData.Instance.m_dicLevel[(int)level].rewardPlatinumCoin, (int)platinumCoin - (int)cashCoin);
        }
    }

    /// <summary>
    /// These properties read and write resourceSaveData directly. A change is persisted only by the
    /// next SaveResources.
    /// </summary>
    public ObscuredBool userAgreements {
        get { return resourceSaveData.userAgreements; }
        set { resourceSaveData.userAgreements = value; }
    }

    public ObscuredInt userAgreementsUpdateVersion {
        get { return resourceSaveData.userAgreementsUpdateVersion; }
        set { resourceSaveData.userAgreementsUpdateVersion = value; }
    }

    public ObscuredBool checkUnderAge {
        get { return resourceSaveData.checkUnderAge; }
        set { resourceSaveData.checkUnderAge = value; }
    }

    public ObscuredInt bossRushHighStage1 {
        get { return resourceSaveData.bossRushHighStage1; }
        set { resourceSaveData.bossRushHighStage1 = value; }
    }

    public ObscuredInt bossRushHighStage2 {
        get { return resourceSaveData.bossRushHighStage2; }
        set { resourceSaveData.bossRushHighStage2 = value; }
    }

    public ObscuredBool isOpenBossRushMenu {
        get { return resourceSaveData.isOpenBossRushMenu; }
        set { resourceSaveData.isOpenBossRushMenu = value; }
    }

    public string lastClearedStageId {
        get { return resourceSaveData.lastClearedStageId; }
        set { resourceSaveData.lastClearedStageId = value; }
    }

    public ObscuredBool IsUnlimitedFuel() {
        return resourceSaveData.isUnlimitedFuel;
    }

    /// <summary>
    /// No method here clears this flag once it is set.
    /// </summary>
    public void SetUnlimitedFuel() {
        resourceSaveData.isUnlimitedFuel = true;
    }

    /// <summary>
    /// Reading fuel can change and save it. With unlimited fuel, it returns maxFuel without
    /// touching the stored value. A stored value at or above max is clamped and saved, and the
    /// timestamp is not read.
    /// </summary>
    public ObscuredInt GetFuel() {
        int maxFuel = GameData.Instance.m_dicLevel[(int)level].maxFuel;
        if (IsUnlimitedFuel()) {
            return maxFuel;
        }
        if (resourceSaveData.fuel >= maxFuel) {
            resourceSaveData.fuel = maxFuel;
            SaveResources();
            return resourceSaveData.fuel;
        }
        // Below max, the stored count is thrown away and rebuilt from the timestamp. It counts
        // whole charge periods since fuelChargeTime. Example with a 300 s charge time: 899 s
        // elapsed gives 2.99, which truncates to 2.
        TimeSpan time = Utils.GetElapsedTime(resourceSaveData.fuelChargeTime);
        resourceSaveData.fuel = (int)(time.TotalSeconds / GameData.Instance.m_etcInfo.fuelChargeTime);
        // On reaching max, the timestamp is reset to now. Later reads then take the early
        // full-tank branch.
        if (resourceSaveData.fuel >= maxFuel) {
            resourceSaveData.fuel = maxFuel;
            resourceSaveData.fuelChargeTime = UnbiasedTime.Instance.UtcNow();
            SaveResources();
        } else if (resourceSaveData.fuel < 0) {
            resourceSaveData.fuel = 0;
            resourceSaveData.fuelChargeTime = UnbiasedTime.Instance.UtcNow();
            SaveResources();
        }
        return resourceSaveData.fuel;
    }

    /// <summary>
    /// Unlimited fuel makes this a no-op. After adding and clamping to max, the timestamp is
    /// recomputed so GetFuel derives the same new value. Any partial progress toward the next unit
    /// is dropped.
    /// </summary>
    public void IncreaseFuel(ObscuredInt amount) {
        if (IsUnlimitedFuel()) {
            return;
        }
        int maxFuel = GameData.Instance.m_dicLevel[(int)level].maxFuel;
        resourceSaveData.fuel += amount;
        if (resourceSaveData.fuel >= maxFuel) {
            resourceSaveData.fuel = maxFuel;
        }
        resourceSaveData.fuelChargeTime = CalculateFuelChargeTime();
    }

    public void DecreaseFuel(ObscuredInt amount) {
        if (IsUnlimitedFuel()) {
            // With unlimited fuel, use is still logged, but stored fuel is left unchanged.
            if (amount > 0) {
                IncreaseLog("UseFuel", amount, string.Empty);
            }
            return;
        }
        if (resourceSaveData.fuel - amount >= 0) {
            resourceSaveData.fuel -= amount;
        } else {
            resourceSaveData.fuel = 0;
        }
        // The timestamp is moved only for a positive amount, so a zero call leaves charging
        // progress intact.
        if (amount > 0) {
            resourceSaveData.fuelChargeTime = CalculateFuelChargeTime();
            IncreaseLog("UseFuel", amount, string.Empty);
        }
    }

    /// <summary>
    /// Backdates the timestamp by fuel times the charge time, so GetFuel returns the current fuel.
    /// Example: fuel 2 with a 300 s charge gives now minus 600 s. One more unit appears after
    /// another 300 s.
    /// </summary>
    private DateTime CalculateFuelChargeTime() {
        return UnbiasedTime.Instance.UtcNow().AddSeconds(-(int)resourceSaveData.fuel * GameData.Instance.m_etcInfo.fuelChargeTime);
    }

    public void RefuelWithPlatinumCoin() {
        // spentPlatinum is the paid part taken from cash coins. The analytics event gets both the
        // full price and that part. Fuel is then set to the level's max without moving the
        // timestamp.
        int spentPlatinum = DecreasePlatinumCoin(GameData.Instance.m_etcInfo.refuelPrice);
        resourceSaveData.fuel = GameData.Instance.m_dicLevel[(int)level].maxFuel;
        GlobalUi.Instance.spectrum.EconomySinkEvent_FreeAndPaidCoin("hub", "refuel", string.Empty, GameData.Instance.m_etcInfo.refuelPrice, spentPlatinum);
    }

    /// <summary>
    /// Works like the fuel timer but is capped at one box. The stored dailyBoxCount is refreshed
    /// only here, so other methods see the value this last wrote.
    /// </summary>
    public ObscuredInt GetDailyBoxCount() {
        int maxDailyBoxCount = 1;
        TimeSpan time = Utils.GetElapsedTime(resourceSaveData.dailyBoxChargeTime);
        resourceSaveData.dailyBoxCount = (int)(time.TotalSeconds / GameData.Instance.m_etcInfo.dailyBoxChargeTime);
        if (resourceSaveData.dailyBoxCount >= maxDailyBoxCount) {
            resourceSaveData.dailyBoxCount = maxDailyBoxCount;
        }
        return resourceSaveData.dailyBoxCount;
    }

    public string ConvertHelmetIdForResourceLoad(string helmetId) {
        // Only "Basic" is made player-specific by appending playerId. For example, a playerId of 1
        // gives "Basic1". Other ids pass through unchanged.
        if (helmetId == "Basic") {
            helmetId += playerId;
        }
        return helmetId;
    }

    public void DecreaseDailyBoxCount(ObscuredInt amount) {
        // With a box in hand, the timestamp is set by CalculateDailyBoxChargeTime(0). Otherwise it
        // is pushed forward by amount charge periods, so boxes still charging are used up. Both
        // branches read the count before it is decremented below.
        if (amount > 0) {
            if (resourceSaveData.dailyBoxCount >= 1) {
                resourceSaveData.dailyBoxChargeTime = CalculateDailyBoxChargeTime(0);
            } else {
                resourceSaveData.dailyBoxChargeTime = resourceSaveData.dailyBoxChargeTime.AddSeconds((int)amount * GameData.Instance.m_etcInfo.dailyBoxChargeTime);
            }
        }
        // The count is floored at zero. totalDailyBoxCount grows only when enough boxes were
        // stored to cover amount.
        if (resourceSaveData.dailyBoxCount - amount >= 0) {
            resourceSaveData.dailyBoxCount -= amount;
            resourceSaveData.totalDailyBoxCount += amount;
        } else {
            resourceSaveData.dailyBoxCount = 0;
        }
    }
}
