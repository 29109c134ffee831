using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

using FyberPlugin;			//	Fyber

using UnityEngine.Purchasing;

#if UNITY_IOS
#endif

public partial class Global
{
    public string LoadPrefsAndSetCloudData(string key)
    {
        var data = ObscuredPrefs.GetString(key);
        SetCloudData(key, data);
        return data;
    }

    public void DeserializeObject<T>(ref T saveData, string jsonEncoded)
    {

        if (string.IsNullOrEmpty(jsonEncoded))
        {
            return;
        }

        try
        {
            var res = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(jsonEncoded);

            if (res != null)
            {
                saveData = res;
            }
        }
        catch (Newtonsoft.Json.JsonReaderException exception)
        {
            Debug.Log("Failed to deserialize. Reason: " + exception.Message);
        }
    }


    private void LoadAll()
	{
        var data = LoadPrefsAndSetCloudData("Resources");
        DeserializeObject(ref AAAAAAAAAAAAAAAAAiz, data);

        data = LoadPrefsAndSetCloudData("Difficulties");
        DeserializeObject(ref AAAAAAAAAAAAAAAAAAAAjn, data);

        data = LoadPrefsAndSetCloudData("Options");
        DeserializeObject(ref AAAAAAAAAAAAAAAAjk, data);

        data = LoadPrefsAndSetCloudData("Logs");
        DeserializeObject(ref AAAAAAAAAAAAAAAjr, data);

        data = LoadPrefsAndSetCloudData("Helmets");
        DeserializeObject(ref AAAAAAAAAAAAAAjr, data);

        data = LoadPrefsAndSetCloudData("Items");
        DeserializeObject(ref AAAAAAAAAAAAAAAAAja, data);

        data = LoadPrefsAndSetCloudData("Weapons");
        DeserializeObject(ref AAAAAAAAAAAAAAAAAAAki, data);

        data = LoadPrefsAndSetCloudData("Stages");
        DeserializeObject(ref AAAAAAAAAAAAAAAAAAAAjo, data);

        data = LoadPrefsAndSetCloudData("BonusStages");
        DeserializeObject(ref AAAAAAAAAAAAAAAAAAAAjp, data);

        data = LoadPrefsAndSetCloudData("Chapters");
        DeserializeObject(ref AAAAAAAAAAAAAAjs, data);

        data = LoadPrefsAndSetCloudData("Achievements");
        DeserializeObject(ref AAAAAAAAAAAAAAAjs, data);

        data = LoadPrefsAndSetCloudData("MenuDialogues");
        DeserializeObject(ref AAAAAAAAAAAAAAAAAAAkj, data);

        data = LoadPrefsAndSetCloudData("ShopSchematics");
        DeserializeObject(ref AAAAAAAAAAAAAAAAAjb, data);

        data = LoadPrefsAndSetCloudData("MandatoryRadioDialogues");
        DeserializeObject(ref AAAAAAAAAAAAAAAAAAAAjq, data);

        data = LoadPrefsAndSetCloudData("ReceiptTransactionList");
        DeserializeObject(ref AAAAAAAAAAAAAAAAAAAAjr, data);


        ValidateData();
        ApplyData();
    }

	private void LoadAllFromCloudData(Dictionary<string, string> cloudData)
	{
		if (cloudData.ContainsKey("Resources"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAAAAiz, cloudData["Resources"]);
        }
		if (cloudData.ContainsKey("Difficulties"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAAAAAAAjn, cloudData["Difficulties"]);
        }
		if (cloudData.ContainsKey("Options"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAAAjk, cloudData["Options"]);
        }
		if (cloudData.ContainsKey("Logs"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAAjr, cloudData["Logs"]);
        }
		if (cloudData.ContainsKey("Helmets"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAjr, cloudData["Helmets"]);
        }
		if (cloudData.ContainsKey("Items"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAAAAja, cloudData["Items"]);
        }
		if (cloudData.ContainsKey("Weapons"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAAAAAAki, cloudData["Weapons"]);
        }
		if (cloudData.ContainsKey("Stages"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAAAAAAAjo, cloudData["Stages"]);
        }
		if (cloudData.ContainsKey("BonusStages"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAAAAAAAjp, cloudData["BonusStages"]);
        }
		if (cloudData.ContainsKey("Chapters"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAjs, cloudData["Chapters"]);
        }
		if (cloudData.ContainsKey("Achievements"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAAjs, cloudData["Achievements"]);
        }
		if (cloudData.ContainsKey("MenuDialogues"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAAAAAAkj, cloudData["MenuDialogues"]);
        }
		if (cloudData.ContainsKey("ShopSchematics"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAAAAjb, cloudData["ShopSchematics"]);
        }
		if (cloudData.ContainsKey("MandatoryRadioDialogues"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAAAAAAAjq, cloudData["MandatoryRadioDialogues"]);
        }
		if (cloudData.ContainsKey("ReceiptTransactionList"))
		{
            DeserializeObject(ref AAAAAAAAAAAAAAAAAAAAjr, cloudData["ReceiptTransactionList"]);
        }

		ValidateData();
		ApplyData();
	}

	private void ValidateData()
	{
		int realLevel = GetLevelFromExp(AAAAAAAAAAAAAAAAAiz.exp);

        if (realLevel != level) 
		{
            //Report
			UnityAnalytics.Instance.CustomEvent("Hacker_LevelExp");

			//ログだけはく
			Debug.LogWarning("Player level(" + level +") and exp(" + AAAAAAAAAAAAAAAAAiz.exp + ") are not mached.");

			//レベルを弄ったとして真の経験値にあったレベルに設定
            AAAAAAAAAAAAAAAAAiz.level = (ObscuredInt)realLevel;
		}
	}
	private void ApplyData()
	{
		//Sound
		PlaySound(soundOn);
		PlayMusic(musicOn);
	}

	//経験値から真のレベルを取得する
	private ObscuredInt GetLevelFromExp(ObscuredInt exp)
	{
		ObscuredInt needExp = 0;

		foreach (KeyValuePair<int, LevelInfo> pair in GameData.Instance.levelInfoDic)
		{
			if (pair.Key == 0)
			{
				continue;
			}

			if (pair.Value.expNeeded > exp)
			{
			    needExp= (ObscuredInt)(pair.Key);
				break;
			}
			needExp = needExp + 1;
		}

		return needExp;
	}

	public void SaveAll()
	{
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
	private void SavePrefsAndSetCloudData(string key,string data)
	{
		ObscuredPrefs.SetString(key, data);
		SetCloudData (key, data);
	}

	public void SetCloudData(string key, string data)
	{
		if (AAAAAAAAAAAAAAAAjj.ContainsKey (key)) {
			AAAAAAAAAAAAAAAAjj [key] = data;
		} 
		else {
			AAAAAAAAAAAAAAAAjj.Add (key, data);
		}	
	}

	public void SaveResources()
	{
		IncreaseTotalPlayTime();

       
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAAAAiz);

		SavePrefsAndSetCloudData("Resources", data);

		SaveLogs();
	}
	public void SaveDifficulties()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAAAAAAAjn);

        SavePrefsAndSetCloudData("Difficulties", data);

		SaveLogs();
	}

    public void SaveOptions()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAAAjk);

        SavePrefsAndSetCloudData("Options", data);
	}
	public void SaveLogs()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAAjr);

        SavePrefsAndSetCloudData("Logs", data);
    }

	public void SaveHelmets()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAjr);

        SavePrefsAndSetCloudData("Helmets", data);
    }

	public void SaveItems()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAAAAja);

        SavePrefsAndSetCloudData("Items", data);
    }

	public void SaveWeapons()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAAAAAAki);

        SavePrefsAndSetCloudData("Weapons", data);
    }

	public void SaveStages()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAAAAAAAjo);

        SavePrefsAndSetCloudData("Stages", data);
    }

	public void SaveBonusStages()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAAAAAAAjp);

        SavePrefsAndSetCloudData("BonusStages", data);
    }

	public void SaveChapters()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAjs);

        SavePrefsAndSetCloudData("Chapters", data);
    }
	
	public void SaveAchievements()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAAjs);

        SavePrefsAndSetCloudData("Achievements", data);
    }

	private void SaveMenuDialogues()
    {
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAAAAAAkj);

        SavePrefsAndSetCloudData("MenuDialogues", data);
    }

	public void SaveShopSchematics()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAAAAjb);

        SavePrefsAndSetCloudData("ShopSchematics", data);
    }
	
	public void SaveReceiptTransactionList()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAAAAAAAjr);

        SavePrefsAndSetCloudData("ReceiptTransactionList", data);
    }

	public int GetSachikaCoupon()
	{
	    return AAAAAAAAAAAAAAAAAAAAjn[difficultyId].sachikaCoupon;
	}

    public string SaveCloudData(string key)
    {
        var str = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAAAjj);
        return ObscuredString.EncryptDecrypt(str, key);
    }




    #region ResourceSaveData系


    public void IncreaseTotalGold(ObscuredInt amount)
	{
        if ((long)(int)AAAAAAAAAAAAAAAAAiz.totalGold + (int)amount > int.MaxValue)
        {
            AAAAAAAAAAAAAAAAAiz.totalGold = int.MaxValue;
        }
        else
        {
            AAAAAAAAAAAAAAAAAiz.totalGold += amount;
        }

        IncreaseLog("GainGold", amount);
	}
	public void DecreaseTotalGold(ObscuredInt amount)
	{
		
        if (AAAAAAAAAAAAAAAAAiz.totalGold - amount >= 0)
        {
            AAAAAAAAAAAAAAAAAiz.totalGold -= amount;
        }
        else
        {
            AAAAAAAAAAAAAAAAAiz.totalGold = 0;
        }

        IncreaseLog("UseGold", amount);
    }

    public void IncreasePlatinumCoin(ObscuredInt amount)
	{
        if ((long)(int)AAAAAAAAAAAAAAAAAiz.platinumCoin + (int)amount > int.MaxValue)
        {
            AAAAAAAAAAAAAAAAAiz.platinumCoin = int.MaxValue;
        }
        else
        {
            AAAAAAAAAAAAAAAAAiz.platinumCoin += amount;
        }
    }

    public ObscuredInt DecreasePlatinumCoin(ObscuredInt amount)
	{
        var cashCoin = DecreaseCashCoin(amount);

		
        if (AAAAAAAAAAAAAAAAAiz.platinumCoin - amount >= 0)
        {
            AAAAAAAAAAAAAAAAAiz.platinumCoin -= amount;
        }
        else
        {
            AAAAAAAAAAAAAAAAAiz.platinumCoin = 0;
        }


        return cashCoin;
    }

    public void IncreaseCashCoin(ObscuredInt amount)
	{
		AAAAAAAAAAAAAAAAAiz.cashCoin += amount;

        IncreasePlatinumCoin(amount);
	}
	private ObscuredInt DecreaseCashCoin(ObscuredInt amount)
	{
		ObscuredInt result = 0;

        if (AAAAAAAAAAAAAAAAAiz.cashCoin - amount >= 0)
		{
			result = amount;
            AAAAAAAAAAAAAAAAAiz.cashCoin -= amount;
		}
		else
		{
			result = AAAAAAAAAAAAAAAAAiz.cashCoin;
            AAAAAAAAAAAAAAAAAiz.cashCoin = 0;
		}


		return result;
	}
	private bool IncreaseLevel()
	{
		ObscuredInt maxLevel = GameData.Instance.levelInfoDic.Count - 1;
		if (AAAAAAAAAAAAAAAAAiz.level >= maxLevel)
		{
            AAAAAAAAAAAAAAAAAiz.level = maxLevel;
			return false;
		}

        AAAAAAAAAAAAAAAAAiz.level++;

		RewardLevelUp();

		IncreaseLog("Level", 1);

		return true;
	}

    private double GetElapsedPlayTime()
    {
        var elapsed = UnbiasedTime.Instance.UtcNow().Subtract(AAAAAAAAAAAAAAAAAAAAAju);
        if (elapsed.TotalMilliseconds < 0)
        {
            return 0;
        }
        else
        {
            return elapsed.TotalMilliseconds;
        }
    }

    public ObscuredBool userAgreements
    {
        get { return AAAAAAAAAAAAAAAAAiz.userAgreements; }
        set { AAAAAAAAAAAAAAAAAiz.userAgreements = value; }
    }

    public ObscuredInt userAgreementsUpdateVersion
    {
        get { return AAAAAAAAAAAAAAAAAiz.userAgreementsUpdateVersion; }
        set { AAAAAAAAAAAAAAAAAiz.userAgreementsUpdateVersion = value; }
    }

    public ObscuredBool checkUnderAge
    {
        get { return AAAAAAAAAAAAAAAAAiz.checkUnderAge; }
        set { AAAAAAAAAAAAAAAAAiz.checkUnderAge = value; }
    }
    #endregion


    #region ReceiptTransaction系

    //レシートトランザクション登録
    public void AddReceiptTransaction(string transactionId)
    {
        if (string.IsNullOrEmpty(transactionId))
        {
            return;
        }

        //一応チェック
        if (AAAAAAAAAAAAAAAAAAAAjr.Contains(transactionId))
        {
            Debug.LogWarning("[IAP] transactionId already exist. transactionId :" + transactionId);
        }

        AAAAAAAAAAAAAAAAAAAAjr.Add(transactionId);
    }

    #endregion

    #region Survival系

    public ObscuredInt bossRushHighStage1 { get { return AAAAAAAAAAAAAAAAAiz.bossRushHighStage1; } set { AAAAAAAAAAAAAAAAAiz.bossRushHighStage1 = value; } }

    public ObscuredInt bossRushHighStage2 { get { return AAAAAAAAAAAAAAAAAiz.bossRushHighStage2; } set { AAAAAAAAAAAAAAAAAiz.bossRushHighStage2 = value; } }

    public ObscuredBool isOpenBossRushMenu { get { return AAAAAAAAAAAAAAAAAiz.isOpenBossRushMenu; } set { AAAAAAAAAAAAAAAAAiz.isOpenBossRushMenu = value; } }

    public string lastClearedStageId { get { return AAAAAAAAAAAAAAAAAiz.lastClearedStageId; } set { AAAAAAAAAAAAAAAAAiz.lastClearedStageId = value; } }


    #endregion

    public void SaveWeapon()
    {
        var str = Newtonsoft.Json.JsonConvert.SerializeObject(AAAAAAAAAAAAAAAAAAAki);
        SavePrefsAndSetCloudData("Weapons", str);
    }

    #region Fuel系

    /// <summary>
    /// 燃料無限かどうかチェック
    /// </summary>
    /// <returns><c>true</c>, if unlimited fuel was ised, <c>false</c> otherwise.</returns>
    public ObscuredBool IsUnlimitedFuel()
    {
        return AAAAAAAAAAAAAAAAAiz.isUnlimitedFuel;
    }

    /// <summary>
    /// 燃料無限フラグセット
    /// </summary>
    public void SetUnlimitedFuel()
    {
        AAAAAAAAAAAAAAAAAiz.isUnlimitedFuel = true;
    }

    //燃料取得
    public ObscuredInt GetFuel()
    {
        var maxAmount = GameData.Instance.levelInfoDic[level].maxFuel;

        if(IsUnlimitedFuel())
        {
            return maxAmount;
        }

        if (AAAAAAAAAAAAAAAAAiz.fuel >= maxAmount)
        {
            AAAAAAAAAAAAAAAAAiz.fuel = maxAmount;
            SaveResources();
            return AAAAAAAAAAAAAAAAAiz.fuel;
        }
        TimeSpan elapsed = Utils.GetElapsedTime(AAAAAAAAAAAAAAAAAiz.fuelChargeTime);
        AAAAAAAAAAAAAAAAAiz.fuel = (int)(elapsed.TotalSeconds / GameData.Instance.gameRuleInfo.fuelChargeTime);

        if (AAAAAAAAAAAAAAAAAiz.fuel >= maxAmount)
        {
            AAAAAAAAAAAAAAAAAiz.fuel = maxAmount;
            AAAAAAAAAAAAAAAAAiz.fuelChargeTime = UnbiasedTime.Instance.UtcNow();
            SaveResources();
        }
        else if(AAAAAAAAAAAAAAAAAiz.fuel < 0)
        {
            AAAAAAAAAAAAAAAAAiz.fuel = 0;
            AAAAAAAAAAAAAAAAAiz.fuelChargeTime = UnbiasedTime.Instance.UtcNow();
            SaveResources();
        }

        return AAAAAAAAAAAAAAAAAiz.fuel;
    }

    public void IncreaseFuel(ObscuredInt amount)
    {
        if (IsUnlimitedFuel())
        {
            return;
        }

        var maxAmount = GameData.Instance.levelInfoDic[level].maxFuel;

        AAAAAAAAAAAAAAAAAiz.fuel += amount;

        if (AAAAAAAAAAAAAAAAAiz.fuel >= maxAmount)
        {
            AAAAAAAAAAAAAAAAAiz.fuel = maxAmount;
        }

        //0であろうが回復させる
        AAAAAAAAAAAAAAAAAiz.fuelChargeTime = CalculateFuelChargeTime();
    }

    public void DecreaseFuel(ObscuredInt amount)
    {
        if (IsUnlimitedFuel())
        {
            if(amount > 0)
            {
                IncreaseLog("UseFuel", amount);
            }
            return;
        }

        if(AAAAAAAAAAAAAAAAAiz.fuel - amount >=0)
        {
            AAAAAAAAAAAAAAAAAiz.fuel -= amount;
        }
        else
        {
            AAAAAAAAAAAAAAAAAiz.fuel = 0;
        }

        if (amount > 0)
        {
            AAAAAAAAAAAAAAAAAiz.fuelChargeTime = CalculateFuelChargeTime();
            IncreaseLog("UseFuel", amount);
        }
    }

    private DateTime CalculateFuelChargeTime()
    {
        return UnbiasedTime.Instance.UtcNow().AddSeconds(-(int)AAAAAAAAAAAAAAAAAiz.fuel * GameData.Instance.gameRuleInfo.fuelChargeTime);
    }

    public void ChargeFuelByPlatinumCoin()
    {
        var platinumCoin = (int)DecreasePlatinumCoin(GameData.Instance.gameRuleInfo.useFuelForPlatinumCoin);

        AAAAAAAAAAAAAAAAAiz.fuel = GameData.Instance.levelInfoDic[level].maxFuel;

        GlobalUi.Instance.spectrum.EconomySinkEvent_FreeAndPaidCoin("hub", "refuel", "", GameData.Instance.gameRuleInfo.useFuelForPlatinumCoin, platinumCoin);
    }

    #endregion

    #region DailyBox系
    public ObscuredInt SetAndGetDailyBoxCount()
    {
        ObscuredInt maxAmount = 1;

        TimeSpan elapsed = Utils.GetElapsedTime(AAAAAAAAAAAAAAAAAiz.dailyBoxChargeTime);
        AAAAAAAAAAAAAAAAAiz.dailyBoxCount = (int)(elapsed.TotalSeconds / GameData.Instance.gameRuleInfo.dailyBoxChargeTime);

        if (AAAAAAAAAAAAAAAAAiz.dailyBoxCount >= maxAmount)
        {
            AAAAAAAAAAAAAAAAAiz.dailyBoxCount = maxAmount;
        }

        return AAAAAAAAAAAAAAAAAiz.dailyBoxCount;
    }
    public void ResetDailyBoxChargeTime(int amount = 0)
    {
        AAAAAAAAAAAAAAAAAiz.dailyBoxChargeTime = CalculateDailyBoxChargeTime(amount);
    }

    public void DecreaseDailyBox(ObscuredInt amount)
    {
        if (amount > 0)
        {
            if (AAAAAAAAAAAAAAAAAiz.dailyBoxCount >= 1)
            {
                AAAAAAAAAAAAAAAAAiz.dailyBoxChargeTime = CalculateDailyBoxChargeTime(0);
            }
            else
            {
                AAAAAAAAAAAAAAAAAiz.dailyBoxChargeTime = AAAAAAAAAAAAAAAAAiz.dailyBoxChargeTime.AddSeconds(amount * GameData.Instance.gameRuleInfo.dailyBoxChargeTime);
            }
        }

        if (AAAAAAAAAAAAAAAAAiz.dailyBoxCount - amount >= 0)
        {
            AAAAAAAAAAAAAAAAAiz.dailyBoxCount -= amount;
            AAAAAAAAAAAAAAAAAiz.totalDailyBoxCount += amount;
        }
        else
        {
            AAAAAAAAAAAAAAAAAiz.dailyBoxCount = 0;
        }
    }

    private DateTime CalculateDailyBoxChargeTime(int amount)
    {
        return UnbiasedTime.Instance.UtcNow().AddSeconds(-amount * GameData.Instance.gameRuleInfo.dailyBoxChargeTime);
    }

    #endregion
}
