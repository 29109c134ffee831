using System.Collections.Generic;
using Xunit;

// The boss-rush run on the shipped BossRushModes and Stages tables: BossRush1 lists Waltz and Ulrich, BossRush2 Helga and Hans.
public class BossRushTests : GameTest
{
    // The loading sequence's steps up to the licence check.
    private static void Begin()
    {
        LoadGameData();
        LoadSave();
    }

    [Fact]
    public void DrawsEachClearedBossOnceThenRefillsWhileTheLevelClimbs()
    {
        Begin();
        Global.Instance.AddStageClearScore("Waltz", 0f, 0);
        Global.Instance.AddStageClearScore("Ulrich", 0f, 0);

        BossRushManager rush = BossRushManager.Instance;
        Assert.True(rush.MakeBossRushList(BossRushSelectState.BOSSRUSH1_ID, true));
        var round = new HashSet<string> { rush.GetNextBoss(true), rush.GetNextBoss(true) };
        Assert.Equal(new HashSet<string> { "Waltz", "Ulrich" }, round);
        Assert.Equal(2, rush.currentLevel);

        // Used up: the list is made again and the level goes on.
        Assert.Contains(rush.GetNextBoss(true), round);
        Assert.Equal(3, rush.currentLevel);
        Assert.Equal(3, (int)Global.Instance.bossRushHighStage1);
    }

    [Fact]
    public void OnlyClearedStagesOfTheModeAreDrawn()
    {
        Begin();
        Assert.False(BossRushManager.Instance.MakeBossRushList(BossRushSelectState.BOSSRUSH1_ID, true));

        // Helga belongs to BossRush2 and Ulrich is not cleared: Waltz is the only boss, drawn again on each refill.
        Global.Instance.AddStageClearScore("Waltz", 0f, 0);
        Global.Instance.AddStageClearScore("Helga", 0f, 0);
        Assert.True(BossRushManager.Instance.MakeBossRushList(BossRushSelectState.BOSSRUSH1_ID, true));
        Assert.Equal("Waltz", BossRushManager.Instance.GetNextBoss(true));
        Assert.Equal("Waltz", BossRushManager.Instance.GetNextBoss(true));
    }

    [Fact]
    public void ANewRunStartsAtLevelOneAndKeepsTheSavedBest()
    {
        Begin();
        Global.Instance.AddStageClearScore("Waltz", 0f, 0);
        Global.Instance.SaveStages();
        BossRushManager.Instance.MakeBossRushList(BossRushSelectState.BOSSRUSH1_ID, true);
        BossRushManager.Instance.GetNextBoss(true);
        BossRushManager.Instance.GetNextBoss(true);

        Restart();
        Begin();
        BossRushManager rush = BossRushManager.Instance;
        Assert.True(rush.MakeBossRushList(BossRushSelectState.BOSSRUSH1_ID, true));
        Assert.Equal(2, rush.prevHighLevel);
        rush.GetNextBoss(true);
        Assert.Equal(1, rush.currentLevel);
        Assert.Equal(2, (int)Global.Instance.bossRushHighStage1);
    }
}
