using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    public override void Dispose()
    {
        AssetBundleLoader.isWebDownload = false;
        base.Dispose();
    }

    // The size of every table the parser fills, and the Etc sheet's last row.
    static string Tables()
    {
        GameData d = GameData.Instance;
        return string.Join(" ", d.texts.Count, d.pretexts.Count, d.m_dicWeapon.Count, d.m_dicHelmet.Count, d.m_dicDifficulty.Count,
            d.m_dicChapter.Count, d.m_dicStage.Count, d.m_dicGameMode.Count, d.m_dicBossRush.Count, d.m_dicDialogue.Count,
            d.m_dicStage["Waltz"].failMessage.Length, d.m_dicMenuDialogue.Count, d.shopMessageCount.Length, d.radioDialogues.Count,
            d.mandatoryRadioDialogues.Count, d.m_dicShopWeapon.Count, d.m_dicAchievement.Count, d.items.Count, d.m_dicBonusStage.Count,
            d.m_dicItemDrop.Count, d.m_dicMission.Count, d.m_dicLevel.Count, d.m_etcInfo.cobraPackPeriod);
    }

    [Fact]
    public void ShippedDataFillsEveryTable()
    {
        LoadGameData();

        GameData d = GameData.Instance;
        Assert.True(d.isInitialized);
        Assert.DoesNotContain("0", Tables().Split(' '));
        Assert.Equal("Game Title", d.texts["GameTitle"]);
        // A stage chain: the part before takes the end stage's texts; the chapter lists its stages in row order.
        Assert.Equal("RifleSoldiers", d.FindStartStageId("RifleSoldiers2"));
        Assert.Equal("StageName_RifleSoldiers", d.m_dicStage["RifleSoldiers"].stageNameDescription);
        Assert.Equal(new[] { "Waltz", "RifleSoldiers", "Ulrich" }, d.m_dicChapter["1"].stage);
        Assert.Equal("Waltz", d.m_etcInfo.tutorialStageId);
        Assert.Equal("GameMode1", d.GetFirstGameModeStageId("GameMode2"));
        // Clearing Normal opens Hard, each with its chapter and the first weapons of the Weapons table.
        Assert.Equal("Normal", d.m_dicDifficulty["Hard"].accessPreviousDifficulty);
        Assert.Equal(new[] { "2" }, d.m_dicDifficulty["Hard"].chapter);
        Assert.Equal("Dynamite", d.m_dicDifficulty["Hard"].primaryWeaponId);
        Assert.Equal("Bazooka", d.m_dicDifficulty["Hard"].secondaryWeaponId);
        // A weapon's upgrades: level 0 and the used slots only; the shop locks what it sells.
        Assert.Equal(new[] { "Weapon_Dynamite", "Weapon_Dynamite_Lv2", "Weapon_Dynamite_Lv3" },
            Array.ConvertAll(d.m_dicWeapon["Dynamite"].upgradeList, u => u.nameTextId));
        Assert.Equal(4, d.m_dicWeapon["Dynamite"].upgradeList[2].schematicCount);
        Assert.False(d.m_dicWeapon["Dynamite"].locked);
        Assert.True(d.m_dicWeapon["C4"].locked);
        Assert.Equal(3, d.m_dicWeapon["C4"].requiredLevel);
        // Links other tables make to stages, game modes and achievements.
        Assert.Equal(new[] { "Mission_Ulrich_1", "Mission_Ulrich_2" }, d.m_dicStage["Ulrich"].missionId);
        Assert.Equal(1, d.m_dicStage["Ulrich"].DamagedHitRewardCount);
        Assert.Equal(new[] { "FailMessage_GameMode1" }, d.m_dicGameMode["GameMode1"].failMessage);
        Assert.Equal("Ach_Completed", d.m_dicAchievement["Ach_Open"].nextAchievementId);
        Assert.Equal("UseWeaponDynamite", d.m_dicAchievement["Ach_Confirmed"].completeConditionValue_2);
        Assert.Equal(500, d.m_dicLevel[3].goldReward);
        // A level's fuel tank and platinum; a stage's fuel cost, exp, dead-body gold, first-clear exp and helmet; a
        // bonus stage's gold per point; a game mode's exp and dead-body gold; a helmet's description.
        Assert.Equal("6 1 1 150 150 75 WhiteTiger 0.1 200 200 HelmetDesc_Rookie", string.Join(" ", d.m_dicLevel[3].maxFuel,
            d.m_dicLevel[3].coinReward, d.m_dicStage["Ulrich"].energyCost, d.m_dicStage["Ulrich"].exp, d.m_dicStage["Ulrich"].coin,
            d.m_dicStage["Ulrich"].primaryItemBonusExp, d.m_dicStage["Ulrich"].rewardItemId, d.m_dicBonusStage["WitchIdol"].gammeOverScore,
            d.m_dicGameMode["GameMode2"].exp, d.m_dicGameMode["GameMode2"].coin, d.m_dicHelmet["Rookie"].descriptionTextId));
    }

    [Fact]
    public void DecimalsReadTheSameOnADeviceThatWritesThemWithAComma()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            LoadGameData();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(0.1f, GameData.Instance.m_dicBonusStage["WitchIdol"].gammeOverScore);
        Assert.Equal(0.2f, GameData.Instance.m_etcInfo.ItemFallRandomPercent);
    }

    [Fact]
    public void TableNamingAnUnknownStageStopsTheLoad()
    {
        GameData.Instance.Init();
        GameDataParser parser = GameDataParser.Instance;
        bool manifest = false;
        parser.StartCoroutine(AssetBundleLoader.DownloadManifest(() => manifest = true));
        Assert.True(RunUntil(() => manifest));

        string bundles = Path.Combine(dataPath, "bundles");
        string copy = Path.Combine(bundles, "gamedata.assetbundle");
        Directory.CreateDirectory(copy);
        foreach (string file in Directory.GetFiles(AssetBundleLoader.baseDownloadingURL + "gamedata.assetbundle"))
        {
            File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
        }
        string missions = Path.Combine(copy, "Missions.txt");
        File.WriteAllText(missions, File.ReadAllText(missions).Replace("\tUlrich\t", "\tNowhere\t"));
        AssetBundleLoader.baseDownloadingURL = bundles + "/";

        List<string> errors = new List<string>();
        Application.LogCallback listen = (condition, stackTrace, type) =>
        {
            if (type == LogType.Exception)
            {
                errors.Add(condition);
            }
        };
        Application.logMessageReceived += listen;
        bool done = false;
        try
        {
            parser.DownloadGameData(() => done = true);
            EngineLoop.RunFrames(5);
        }
        finally
        {
            Application.logMessageReceived -= listen;
        }

        Assert.False(done);
        Assert.False(GameData.Instance.isInitialized);
        Assert.Contains(errors, e => e.StartsWith("KeyNotFoundException") && e.Contains("Nowhere"));
    }

    [Fact]
    public void OfflineSecondStartLoadsFromTheKeptManifest()
    {
        // Offline with no manifest kept yet: the start stops at the manifest.
        AssetBundleLoader.isWebDownload = true;
        bool manifest = false;
        GameDataParser.Instance.StartCoroutine(AssetBundleLoader.DownloadManifest(() => manifest = true));
        EngineLoop.RunFrames(5);
        Assert.False(manifest);
        AssetBundleLoader.isWebDownload = false;

        Restart();
        LoadGameData();
        string first = Tables();
        Assert.True(File.Exists(Path.Combine(dataPath, "Manifest")));

        // A new start on a device without network: the bundle server can't be reached, so the game reads the
        // manifest file it kept and loads the bundle version that file names from the download cache.
        Restart();
        AssetBundleLoader.isWebDownload = true;
        LoadGameData();
        Assert.Equal(first, Tables());
    }

    [Fact]
    public void LanguageChangeReloadsOnlyTheTexts()
    {
        LoadGameData();
        GameData d = GameData.Instance;
        StageInfo waltz = d.m_dicStage["Waltz"];
        int count = d.texts.Count;

        // What the start does after the licence when the saved language differs from the texts'.
        Utils.SetLanguage(SystemLanguage.Korean);
        bool done = false;
        AssetBundleLoader.OnDownloadCompleteEvent callback = () => done = true;
        typeof(GameDataParser).GetMethod("ReloadTextLanguage", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(GameDataParser.Instance, new object[] { callback });
        Assert.True(RunUntil(() => done));

        Assert.Equal("게임 타이틀", d.texts["GameTitle"]);
        Assert.Equal(count, d.texts.Count);
        Assert.Same(waltz, d.m_dicStage["Waltz"]);
    }
}
