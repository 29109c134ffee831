using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    // The loading sequence's player-data part: the game data, then the save.
    static Global Start()
    {
        LoadGameData();
        LoadSave();
        return Global.Instance;
    }

    [Fact]
    public void NewSaveTakesItsDefaultsFromTheGameData()
    {
        Global g = Start();
        GameData data = GameData.Instance;
        string difficulty = data.GetFirstDifficulty();

        // This key exists only once a new save has been written.
        Assert.True(ObscuredPrefs.HasKey("Difficulties"));
        Assert.Equal(difficulty, g.difficultyId);
        Assert.Equal(data.m_etcInfo.tutorialStageId, g.stageId);
        Assert.Equal(data.GetFirstChapterId(difficulty), g.chapterId);
        Assert.Equal(1, (int)g.level);
        Assert.Equal(data.m_dicLevel[0].currExp, (int)g.exp);
        Assert.Equal(data.m_etcInfo.initTotalGold, (int)g.totalGold);
        Assert.Equal(data.m_etcInfo.initPlatinumCoin, (int)g.platinumCoin);
        // The starting fuel is level 1's maximum, while the exp comes from row 0.
        Assert.Equal(data.m_dicLevel[1].maxFuel, (int)g.GetFuel());
        Assert.Equal(new[] { data.m_dicDifficulty[difficulty].primaryWeaponId, data.m_dicDifficulty[difficulty].secondaryWeaponId }, g.GetWeapons().Keys);
        Assert.Equal(new[] { "Basic" }, g.GetHelmets().Keys);
        Assert.Empty(g.GetItems());
        Assert.True(g.soundOn && g.musicOn && g.isAutoCloudSave);
        // A full tank: the charge time lies as many charge periods back as the fuel it holds.
        Assert.InRange((DateTime.UtcNow - g.fuelChargeTime).TotalSeconds - (int)g.GetFuel() * data.m_etcInfo.fuelChargeTime, -5, 5);
    }

    [Fact]
    public void ChangesSurviveANewStart()
    {
        Global g = Start();
        ShopWeaponInfo c4 = GameData.Instance.m_dicShopWeapon["Shop_C4"];
        // Buying the C4 with this gold leaves 250 more than the starting gold.
        g.IncreaseTotalGold(c4.purchasePrice + 250);
        g.IncreasePlatinumCoin(7);
        g.IncreaseExp(450);
        // Buying a weapon (WeaponBuyDetailPanel.FinishDevelopWeapon).
        g.DecreaseTotalGold(c4.purchasePrice);
        g.AddWeapon(c4.weaponId);
        g.SaveResources();
        g.SaveWeapons();
        // Clearing a stage (GameResultManager.SetAndSaveData).
        g.SetStageNewClearTime("Waltz", 95);
        g.AddStageClearScore("Waltz", 120f, 3);
        g.AddStageMissionClear("Waltz", "Mission_Waltz_1");
        g.AddItem("Gear", 4);
        g.AddHelmet("Rookie");
        g.isOneHand = true;
        g.SaveStages();
        g.SaveItems();
        g.SaveHelmets();
        g.SaveOptions();
        DateTime chargeTime = g.fuelChargeTime;
        int gold = g.totalGold;
        // A frame passes so the saves reach the file before the restart.
        EngineLoop.Step();

        Restart();
        g = Start();
        Assert.Equal(gold, (int)g.totalGold);
        // The new save's platinum, the level-up's reward and the 7 added.
        Assert.Equal(GameData.Instance.m_etcInfo.initPlatinumCoin + GameData.Instance.m_dicLevel[2].coinReward + 7, (int)g.platinumCoin);
        Assert.Equal(2, (int)g.level);
        // The exp is kept whole after a level-up, not reset.
        Assert.Equal(450, (int)g.exp);
        Assert.Equal(chargeTime, g.fuelChargeTime);
        Assert.True(g.ContainsWeapon(c4.weaponId));
        Assert.Equal(1, g.GetStageTotalClearCount("Waltz"));
        Assert.Equal(95, g.GetStageClearTime("Waltz"));
        Assert.True(g.ContainStageClearMissionList("Waltz", "Mission_Waltz_1"));
        Assert.Equal(4, (int)g.GetItemCount("Gear"));
        Assert.True(g.ContainsHelmet("Rookie"));
        Assert.True(g.isOneHand);
        // The new marks for the bought weapon and the helmet are kept too.
        Assert.True(NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.PrimaryWeapon, c4.weaponId));
        Assert.True(NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.Helmet, "Rookie"));
    }

    [Fact]
    public void AlteredSaveIsDetectedAndTheGameQuits()
    {
        Global g = Start();
        // The first save must already be in the file, so the snapshot differs only in what
        // SaveResources writes next.
        EngineLoop.Step();
        JObject before = ReadPrefsFile();
        g.IncreasePlatinumCoin(100);
        g.SaveResources();
        EngineLoop.Step();
        // The one stored value that changed is the resources; the player edits it.
        JProperty resources = ReadPrefsFile().Properties().Single(p => !JToken.DeepEquals(p.Value, before[p.Name]));
        byte[] stored = Convert.FromBase64String(PlayerPrefs.GetString(resources.Name));
        // Flipping one bit of the stored bytes is enough to be detected.
        stored[0] ^= 1;
        PlayerPrefs.SetString(resources.Name, Convert.ToBase64String(stored));

        Restart();
        g = Start();
        Assert.Contains(UnityEngine.Analytics.Analytics.Recorded, r => r.name == "Hacker_LocalSave");
        // On detection the platinum is neither the 100 added nor the starting amount, but zero.
        Assert.Equal(0, (int)g.platinumCoin);
        DataErrorPopupQuits();
    }

    [Fact]
    public void SaveFromAnotherDeviceIsDetectedAndTheGameQuits()
    {
        Global g = Start();
        g.IncreasePlatinumCoin(100);
        g.SaveResources();
        EngineLoop.Step();

        Restart();
        // The save is tied to the device it was written on.
        ObscuredPrefs.DeviceId = "another-device";
        g = Start();
        Assert.Contains(UnityEngine.Analytics.Analytics.Recorded, r => r.name == "Hacker_CopySave");
        Assert.Equal(0, (int)g.platinumCoin);
        DataErrorPopupQuits();
    }

    // Global's answer to a detection: the data error popup, whose only button quits the game.
    static void DataErrorPopupQuits()
    {
        NormalPopupPanel popup = GlobalUi.Instance.globalPopup.systemPopupPanel;
        Assert.True(RunUntil(() => popup.descriptionText.text == GameData.Instance.texts["Popup_DataError"], 60));
        // There is no cancel, so the player cannot play on with the data.
        Assert.False(popup.cancelButton.gameObject.activeSelf);
        popup.confirmButton.onClick.Invoke();
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void CloudDataReplacesTheSaveAndGoesBackToLogo()
    {
        Global g = Start();
        g.IncreaseTotalGold(777);
        g.AddWeapon("C4");
        g.SaveResources();
        g.SaveWeapons();
        string cloud = g.SaveCloudData("cloud-key");
        // Played on after the upload: the cloud copy knows nothing of this.
        g.AddStageClearScore("Waltz", 10f, 1);
        g.DecreaseTotalGold(700);
        g.SaveStages();
        g.SaveResources();
        // The hand side is a plain PlayerPrefs setting of this device, kept through the wipe.
        g.isLeftControl = false;

        g.LoadCloudData(cloud, "cloud-key");
        Assert.True(RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Logo"));
        Restart();
        g = Start();
        // The cloud copy holds the 777 but not the later 700 spent, nor the later stage.
        Assert.Equal(GameData.Instance.m_etcInfo.initTotalGold + 777, (int)g.totalGold);
        Assert.True(g.ContainsWeapon("C4"));
        Assert.False(g.ContainStage("Waltz"));
        Assert.False(g.isLeftControl);
    }

    [Fact]
    public void CloudDataWithALevelItsExpDoesNotReachIsPutBack()
    {
        Global g = Start();
        // The same key encrypts and decrypts, so the cloud data can be opened, edited and sealed
        // again.
        JObject cloud = JObject.Parse(ObscuredString.EncryptDecrypt(g.SaveCloudData("cloud-key"), "cloud-key"));
        JObject resources = JObject.Parse((string)cloud["Resources"]);
        // Level 9 with a new save's exp, which does not reach it.
        resources["level"] = 9;
        cloud["Resources"] = resources.ToString();

        g.LoadCloudData(ObscuredString.EncryptDecrypt(cloud.ToString(), "cloud-key"), "cloud-key");
        Assert.Equal(1, (int)g.level);
        Assert.Contains(UnityEngine.Analytics.Analytics.Recorded, r => r.name == "Hacker_LevelExp");
    }

    JObject ReadPrefsFile()
    {
        return JObject.Parse(File.ReadAllText(Path.Combine(dataPath, "PlayerPrefs.json")));
    }
}
