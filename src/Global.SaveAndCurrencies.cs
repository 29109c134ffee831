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
        DeserializeObject(ref _resource, data);

        data = LoadPrefsAndSetCloudData("Difficulties");
        DeserializeObject(ref _difficulties, data);

        data = LoadPrefsAndSetCloudData("Options");
        DeserializeObject(ref _option, data);

        data = LoadPrefsAndSetCloudData("Logs");
        DeserializeObject(ref _logs, data);

        data = LoadPrefsAndSetCloudData("Helmets");
        DeserializeObject(ref _helmets, data);

        data = LoadPrefsAndSetCloudData("Items");
        DeserializeObject(ref _items, data);

        data = LoadPrefsAndSetCloudData("Weapons");
        DeserializeObject(ref _weapons, data);

        data = LoadPrefsAndSetCloudData("Stages");
        DeserializeObject(ref _stages, data);

        data = LoadPrefsAndSetCloudData("BonusStages");
        DeserializeObject(ref _bonusStage, data);

        data = LoadPrefsAndSetCloudData("Chapters");
        DeserializeObject(ref _chapters, data);

        data = LoadPrefsAndSetCloudData("Achievements");
        DeserializeObject(ref _achievements, data);

        data = LoadPrefsAndSetCloudData("MenuDialogues");
        DeserializeObject(ref _menuDialogues, data);

        data = LoadPrefsAndSetCloudData("ShopSchematics");
        DeserializeObject(ref _shopSchematic, data);

        data = LoadPrefsAndSetCloudData("MandatoryRadioDialogues");
        DeserializeObject(ref showedMandatoryRadioDialogues, data);

        data = LoadPrefsAndSetCloudData("ReceiptTransactionList");
        DeserializeObject(ref containsReceiptTransactionList, data);


        ValidateData();
        ApplyData();
    }

	private void LoadAllFromCloudData(Dictionary<string, string> cloudData)
	{
		if (cloudData.ContainsKey("Resources"))
		{
            DeserializeObject(ref _resource, cloudData["Resources"]);
        }
		if (cloudData.ContainsKey("Difficulties"))
		{
            DeserializeObject(ref _difficulties, cloudData["Difficulties"]);
        }
		if (cloudData.ContainsKey("Options"))
		{
            DeserializeObject(ref _option, cloudData["Options"]);
        }
		if (cloudData.ContainsKey("Logs"))
		{
            DeserializeObject(ref _logs, cloudData["Logs"]);
        }
		if (cloudData.ContainsKey("Helmets"))
		{
            DeserializeObject(ref _helmets, cloudData["Helmets"]);
        }
		if (cloudData.ContainsKey("Items"))
		{
            DeserializeObject(ref _items, cloudData["Items"]);
        }
		if (cloudData.ContainsKey("Weapons"))
		{
            DeserializeObject(ref _weapons, cloudData["Weapons"]);
        }
		if (cloudData.ContainsKey("Stages"))
		{
            DeserializeObject(ref _stages, cloudData["Stages"]);
        }
		if (cloudData.ContainsKey("BonusStages"))
		{
            DeserializeObject(ref _bonusStage, cloudData["BonusStages"]);
        }
		if (cloudData.ContainsKey("Chapters"))
		{
            DeserializeObject(ref _chapters, cloudData["Chapters"]);
        }
		if (cloudData.ContainsKey("Achievements"))
		{
            DeserializeObject(ref _achievements, cloudData["Achievements"]);
        }
		if (cloudData.ContainsKey("MenuDialogues"))
		{
            DeserializeObject(ref _menuDialogues, cloudData["MenuDialogues"]);
        }
		if (cloudData.ContainsKey("ShopSchematics"))
		{
            DeserializeObject(ref _shopSchematic, cloudData["ShopSchematics"]);
        }
		if (cloudData.ContainsKey("MandatoryRadioDialogues"))
		{
            DeserializeObject(ref showedMandatoryRadioDialogues, cloudData["MandatoryRadioDialogues"]);
        }
		if (cloudData.ContainsKey("ReceiptTransactionList"))
		{
            DeserializeObject(ref containsReceiptTransactionList, cloudData["ReceiptTransactionList"]);
        }

		ValidateData();
		ApplyData();
	}

	private void ValidateData()
	{
		int realLevel = GetLevelFromExp(_resource.exp);

        if (realLevel != level) 
		{
            //Report
			UnityAnalytics.Instance.CustomEvent("Hacker_LevelExp");

			//ログだけはく
			Debug.LogWarning("Player level(" + level +") and exp(" + _resource.exp + ") are not mached.");

			//レベルを弄ったとして真の経験値にあったレベルに設定
            _resource.level = (ObscuredInt)realLevel;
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

		foreach (KeyValuePair<int, LevelInfo> pair in GameData.Instance.m_dicLevel)
		{
			if (pair.Key == 0)
			{
				continue;
			}

			if (pair.Value.nextExp > exp)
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
		if (_dicLoadedCloudData.ContainsKey (key)) {
			_dicLoadedCloudData [key] = data;
		} 
		else {
			_dicLoadedCloudData.Add (key, data);
		}	
	}

	public void SaveResources()
	{
		IncreaseTotalPlayTime();

       
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(_resource);

		SavePrefsAndSetCloudData("Resources", data);

		SaveLogs();
	}
	public void SaveDifficulties()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(_difficulties);

        SavePrefsAndSetCloudData("Difficulties", data);

		SaveLogs();
	}

    public void SaveOptions()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(_option);

        SavePrefsAndSetCloudData("Options", data);
	}
	public void SaveLogs()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(_logs);

        SavePrefsAndSetCloudData("Logs", data);
    }

	public void SaveHelmets()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(_helmets);

        SavePrefsAndSetCloudData("Helmets", data);
    }

	public void SaveItems()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(_items);

        SavePrefsAndSetCloudData("Items", data);
    }

	public void SaveWeapons()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(_weapons);

        SavePrefsAndSetCloudData("Weapons", data);
    }

	public void SaveStages()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(_stages);

        SavePrefsAndSetCloudData("Stages", data);
    }

	public void SaveBonusStages()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(_bonusStage);

        SavePrefsAndSetCloudData("BonusStages", data);
    }

	public void SaveChapters()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(_chapters);

        SavePrefsAndSetCloudData("Chapters", data);
    }
	
	public void SaveAchievements()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(_achievements);

        SavePrefsAndSetCloudData("Achievements", data);
    }

	private void SaveMenuDialogues()
    {
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(_menuDialogues);

        SavePrefsAndSetCloudData("MenuDialogues", data);
    }

	public void SaveShopSchematics()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(_shopSchematic);

        SavePrefsAndSetCloudData("ShopSchematics", data);
    }
	
	public void SaveMandatoryRadioDialogueList()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(showedMandatoryRadioDialogues);

        SavePrefsAndSetCloudData("MandatoryRadioDialogues", data);
    }

	public void SaveReceiptTransactionList()
	{
        var data = Newtonsoft.Json.JsonConvert.SerializeObject(containsReceiptTransactionList);

        SavePrefsAndSetCloudData("ReceiptTransactionList", data);
    }

	public int GetSachikaCoupon()
	{
	    return _difficulties[difficultyId].sachikaCoupon;
	}

    public string SaveCloudData(string key)
    {
        var str = Newtonsoft.Json.JsonConvert.SerializeObject(_dicLoadedCloudData);
        return ObscuredString.EncryptDecrypt(str, key);
    }




    #region ResourceSaveData系


    public void IncreaseTotalGold(ObscuredInt amount)
	{
        if ((long)(int)_resource.totalGold + (int)amount > int.MaxValue)
        {
            _resource.totalGold = int.MaxValue;
        }
        else
        {
            _resource.totalGold += amount;
        }

        IncreaseLog("GainGold", amount);
	}
	public void DecreaseTotalGold(ObscuredInt amount)
	{
		
        if (_resource.totalGold - amount >= 0)
        {
            _resource.totalGold -= amount;
        }
        else
        {
            _resource.totalGold = 0;
        }

        IncreaseLog("UseGold", amount);
    }

    public void IncreasePlatinumCoin(ObscuredInt amount)
	{
        if ((long)(int)_resource.platinumCoin + (int)amount > int.MaxValue)
        {
            _resource.platinumCoin = int.MaxValue;
        }
        else
        {
            _resource.platinumCoin += amount;
        }
    }

    public ObscuredInt DecreasePlatinumCoin(ObscuredInt amount)
	{
        var cashCoin = DecreaseCashCoin(amount);

		
        if (_resource.platinumCoin - amount >= 0)
        {
            _resource.platinumCoin -= amount;
        }
        else
        {
            _resource.platinumCoin = 0;
        }


        return cashCoin;
    }

    public void IncreaseCashCoin(ObscuredInt amount)
	{
		_resource.cashCoin += amount;

        IncreasePlatinumCoin(amount);
	}
	private ObscuredInt DecreaseCashCoin(ObscuredInt amount)
	{
		ObscuredInt result = 0;

        if (_resource.cashCoin - amount >= 0)
		{
			result = amount;
            _resource.cashCoin -= amount;
		}
		else
		{
			result = _resource.cashCoin;
            _resource.cashCoin = 0;
		}


		return result;
	}
	private bool IncreaseLevel()
	{
		ObscuredInt maxLevel = GameData.Instance.m_dicLevel.Count - 1;
		if (_resource.level >= maxLevel)
		{
            _resource.level = maxLevel;
			return false;
		}

        _resource.level++;

		RewardLevelUp();

		IncreaseLog("Level", 1);

		return true;
	}

    private double GetElapsedPlayTime()
    {
        var elapsed = UnbiasedTime.Instance.UtcNow().Subtract(_playStartTime);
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
        get { return _resource.userAgreements; }
        set { _resource.userAgreements = value; }
    }

    public ObscuredInt userAgreementsUpdateVersion
    {
        get { return _resource.userAgreementsUpdateVersion; }
        set { _resource.userAgreementsUpdateVersion = value; }
    }

    public ObscuredBool checkUnderAge
    {
        get { return _resource.checkUnderAge; }
        set { _resource.checkUnderAge = value; }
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
        if (containsReceiptTransactionList.Contains(transactionId))
        {
            Debug.LogWarning("[IAP] transactionId already exist. transactionId :" + transactionId);
        }

        containsReceiptTransactionList.Add(transactionId);
    }

    #endregion

    #region Survival系

    public ObscuredInt bossRushHighStage1 { get { return _resource.bossRushHighStage1; } set { _resource.bossRushHighStage1 = value; } }

    public ObscuredInt bossRushHighStage2 { get { return _resource.bossRushHighStage2; } set { _resource.bossRushHighStage2 = value; } }

    public ObscuredBool isOpenBossRushMenu { get { return _resource.isOpenBossRushMenu; } set { _resource.isOpenBossRushMenu = value; } }

    public string lastClearedStageId { get { return _resource.lastClearedStageId; } set { _resource.lastClearedStageId = value; } }


    #endregion

    public void SaveWeapon()
    {
        var str = Newtonsoft.Json.JsonConvert.SerializeObject(_weapons);
        SavePrefsAndSetCloudData("Weapons", str);
    }

    #region Fuel系

    /// <summary>
    /// 燃料無限かどうかチェック
    /// </summary>
    /// <returns><c>true</c>, if unlimited fuel was ised, <c>false</c> otherwise.</returns>
    public ObscuredBool IsUnlimitedFuel()
    {
        return _resource.isUnlimitedFuel;
    }

    /// <summary>
    /// 燃料無限フラグセット
    /// </summary>
    public void SetUnlimitedFuel()
    {
        _resource.isUnlimitedFuel = true;
    }

    //燃料取得
    public ObscuredInt GetFuel()
    {
        var maxAmount = GameData.Instance.m_dicLevel[level].maxFuel;

        if(IsUnlimitedFuel())
        {
            return maxAmount;
        }

        if (_resource.fuel >= maxAmount)
        {
            _resource.fuel = maxAmount;
            SaveResources();
            return _resource.fuel;
        }
        TimeSpan elapsed = Utils.GetElapsedTime(_resource.fuelChargeTime);
        _resource.fuel = (int)(elapsed.TotalSeconds / GameData.Instance.m_etcInfo.fuelChargeTime);

        if (_resource.fuel >= maxAmount)
        {
            _resource.fuel = maxAmount;
            _resource.fuelChargeTime = UnbiasedTime.Instance.UtcNow();
            SaveResources();
        }
        else if(_resource.fuel < 0)
        {
            _resource.fuel = 0;
            _resource.fuelChargeTime = UnbiasedTime.Instance.UtcNow();
            SaveResources();
        }

        return _resource.fuel;
    }

    public void IncreaseFuel(ObscuredInt amount)
    {
        if (IsUnlimitedFuel())
        {
            return;
        }

        var maxAmount = GameData.Instance.m_dicLevel[level].maxFuel;

        _resource.fuel += amount;

        if (_resource.fuel >= maxAmount)
        {
            _resource.fuel = maxAmount;
        }

        //0であろうが回復させる
        _resource.fuelChargeTime = CalculateFuelChargeTime();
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

        if(_resource.fuel - amount >=0)
        {
            _resource.fuel -= amount;
        }
        else
        {
            _resource.fuel = 0;
        }

        if (amount > 0)
        {
            _resource.fuelChargeTime = CalculateFuelChargeTime();
            IncreaseLog("UseFuel", amount);
        }
    }

    private DateTime CalculateFuelChargeTime()
    {
        return UnbiasedTime.Instance.UtcNow().AddSeconds(-(int)_resource.fuel * GameData.Instance.m_etcInfo.fuelChargeTime);
    }

    public void ChargeFuelByPlatinumCoin()
    {
        var platinumCoin = (int)DecreasePlatinumCoin(GameData.Instance.m_etcInfo.fuelChargePerCoin);

        _resource.fuel = GameData.Instance.m_dicLevel[level].maxFuel;

        GlobalUi.Instance.spectrum.EconomySinkEvent_FreeAndPaidCoin("hub", "refuel", "", GameData.Instance.m_etcInfo.fuelChargePerCoin, platinumCoin);
    }

    #endregion

    #region DailyBox系
    public ObscuredInt SetAndGetDailyBoxCount()
    {
        ObscuredInt maxAmount = 1;

        TimeSpan elapsed = Utils.GetElapsedTime(_resource.dailyBoxChargeTime);
        _resource.dailyBoxCount = (int)(elapsed.TotalSeconds / GameData.Instance.m_etcInfo.dailyBoxChargeTime);

        if (_resource.dailyBoxCount >= maxAmount)
        {
            _resource.dailyBoxCount = maxAmount;
        }

        return _resource.dailyBoxCount;
    }
    public void ResetDailyBoxChargeTime(int amount = 0)
    {
        _resource.dailyBoxChargeTime = CalculateDailyBoxChargeTime(amount);
    }

    public void DecreaseDailyBox(ObscuredInt amount)
    {
        if (amount > 0)
        {
            if (_resource.dailyBoxCount >= 1)
            {
                _resource.dailyBoxChargeTime = CalculateDailyBoxChargeTime(0);
            }
            else
            {
                _resource.dailyBoxChargeTime = _resource.dailyBoxChargeTime.AddSeconds(amount * GameData.Instance.m_etcInfo.dailyBoxChargeTime);
            }
        }

        if (_resource.dailyBoxCount - amount >= 0)
        {
            _resource.dailyBoxCount -= amount;
            _resource.totalDailyBoxCount += amount;
        }
        else
        {
            _resource.dailyBoxCount = 0;
        }
    }

    private DateTime CalculateDailyBoxChargeTime(int amount)
    {
        return UnbiasedTime.Instance.UtcNow().AddSeconds(-amount * GameData.Instance.m_etcInfo.dailyBoxChargeTime);
    }

    #endregion
}
