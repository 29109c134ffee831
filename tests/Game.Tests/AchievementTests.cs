using Xunit;

// Achievements on the shipped Achievements table, counted through Global.IncreaseLog as the game counts.
public class AchievementTests : GameTest
{
    // Behind the licence check: the loading sequence's steps up to it, then the step after it starts the achievements.
    private static void Begin()
    {
        LoadGameData();
        LoadSave();
        AchievementManager.Instance.Init();
    }

    [Fact]
    public void CompletesOnItsLogCountAndPaysItsRewardOnce()
    {
        Begin();
        AchievementManager achievements = AchievementManager.Instance;
        Assert.Contains("Ach_Boss", achievements.GetOpenedList());

        // Ach_Boss: two KillBoss logs, 15 gold.
        Global.Instance.IncreaseLog("KillBoss", 1, string.Empty);
        Assert.False(Global.Instance.ContainsAchievement("Ach_Boss"));
        Global.Instance.IncreaseLog("KillBoss", 1, string.Empty);
        Assert.True(Global.Instance.ContainsAchievement("Ach_Boss"));
        Assert.Contains("Ach_Boss", achievements.GetCompletedList());
        Assert.DoesNotContain("Ach_Boss", achievements.GetOpenedList());
        Assert.Equal("Boss hunter", GlobalUi.Instance.achievementAlarmPanel.achievementTitleText.text);
        Assert.Equal(1, Global.Instance.GetLogCount("Achievement"));

        int gold = Global.Instance.totalGold;
        achievements.ReceiveReward("Ach_Boss");
        achievements.ReceiveReward("Ach_Boss");
        Assert.Equal(gold + 15, (int)Global.Instance.totalGold);
        Assert.Contains("Ach_Boss", achievements.GetConfirmedList());
        Assert.DoesNotContain("Ach_Boss", achievements.GetCompletedList());
    }

    [Fact]
    public void ClaimedStateIsKeptAcrossARestart()
    {
        Begin();
        Global.Instance.IncreaseLog("KillBoss", 2, string.Empty);
        AchievementManager.Instance.ReceiveReward("Ach_Boss");
        int gold = Global.Instance.totalGold;

        Restart();
        Begin();
        Assert.Contains("Ach_Boss", AchievementManager.Instance.GetConfirmedList());
        AchievementManager.Instance.ReceiveReward("Ach_Boss");
        Assert.Equal(gold, (int)Global.Instance.totalGold);
    }

    [Fact]
    public void DieInStageNeedsDeathsInTheStageAndOpensItsPrevCompletedFollowUp()
    {
        Begin();
        // Ach_Open: DieInStage with at least one death recorded on the played chain's end stage.
        Global.Instance.stageId = "RifleSoldiers";
        Global.Instance.IncreaseLog("DieInStage", 1, string.Empty);
        Assert.False(Global.Instance.ContainsAchievement("Ach_Open"));
        Assert.DoesNotContain("Ach_Completed", AchievementManager.Instance.GetOpenedList());

        Global.Instance.AddStageFailScore("RifleSoldiers2", 0f, 0);
        Global.Instance.IncreaseLog("DieInStage", 1, string.Empty);
        Assert.True(Global.Instance.ContainsAchievement("Ach_Open"));
        Assert.Contains("Ach_Completed", AchievementManager.Instance.GetOpenedList());

        // Its follow-up (a long stay), completed before Ach_Open's reward is claimed, doesn't complete again on the
        // claim.
        Global.Instance.IncreaseLog("StayLongTime", 1, string.Empty);
        Global.Instance.CompleteAchievement("Ach_Completed");
        AchievementManager.Instance.ResetList();
        int completions = Global.Instance.GetLogCount("Achievement");
        AchievementManager.Instance.ReceiveReward("Ach_Open");
        Assert.Equal(completions, Global.Instance.GetLogCount("Achievement"));
    }

    [Fact]
    public void WeaponLogCountsForItsWeaponAndThePrevConfirmedFollowUpCompletesOnClaim()
    {
        Begin();
        // Ach_Weapon counts UseWeapon logs of the Dynamite only.
        Global.Instance.IncreaseLog("UseWeapon", 1, "C4");
        Assert.False(Global.Instance.ContainsAchievement("Ach_Weapon"));
        Global.Instance.IncreaseLog("UseWeapon", 1, "Dynamite");
        Assert.True(Global.Instance.ContainsAchievement("Ach_Weapon"));

        // Ach_Confirmed (two Dynamite logs) opens only when Ach_Weapon's reward is taken, and the logs counted so far
        // complete it at once.
        Global.Instance.IncreaseLog("UseWeapon", 1, "Dynamite");
        Assert.DoesNotContain("Ach_Confirmed", AchievementManager.Instance.GetOpenedList());
        Assert.False(Global.Instance.ContainsAchievement("Ach_Confirmed"));
        AchievementManager.Instance.ReceiveReward("Ach_Weapon");
        Assert.Contains("Ach_Confirmed", AchievementManager.Instance.GetCompletedList());
    }
}
