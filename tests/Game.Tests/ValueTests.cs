using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// What the tables' fuel, exp and money values do in the jobs that spend and earn them.
public class ValueTests : GamePlayTest
{
    // The loading steps up to the licence refusal, and GlobalUi, which holds the SceneLoader.
    static Global Begin()
    {
        LoadGameData();
        LoadSave();
        EngineLoop.Step();
        return Global.Instance;
    }

    // Asks the time server as UnbiasedTime does, with the server's clock ahead by skew.
    static void ClockAhead(TimeSpan skew)
    {
        TimeServer.Skew = skew;
        bool? answer = null;
        UnbiasedTime.Instance.StartCoroutine(UnbiasedTime.Instance.ConnectTimeServer(ok => answer = ok));
        Assert.True(RunUntil(() => answer == true));
    }

    // A won stage as StageManager hands it on (its exp recorded), then the result scene's data callback.
    static GameResultManager ClearStage(string stageId)
    {
        SceneLoader loader = GlobalUi.Instance.sceneLoader;
        loader.GotoGamePlay(SceneLoader.TransitionType.Door, stageId, false);
        StageScoreManager.Instance.Init(false, 0);
        StageScoreManager.Instance.AddExp(GameData.Instance.m_dicStage[stageId].exp);
        MissionManager.Instance.EndStage(new HitInfo(1));
        loader.GotoGameResult();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "GameResult"));
        EngineLoop.Step();
        GameResultLoadManager.Instance.SendMessage("OnLoadAll");
        return GameResultManager.Instance;
    }

    [Fact]
    public void FuelRechargesOnTheGamesClockUpToTheLevelsMax()
    {
        Global g = Begin();
        int max = GameData.Instance.m_dicLevel[(int)g.level].maxFuel;
        int chargeTime = GameData.Instance.m_etcInfo.fuelChargeTime;
        TimeServer.Start();
        try
        {
            // The menu's fuel gage, which reads the fuel once a second.
            FuelViewer viewer = Placeholder.Create("FuelViewer").GetComponent<FuelViewer>();
            EngineLoop.RunFrames(90);
            Assert.Equal(max + "/" + max, viewer.fuelText.text);

            // A stage's start spends all but one; two and a half charge periods later two more are back.
            g.DecreaseFuel(max - 1);
            ClockAhead(TimeSpan.FromSeconds(chargeTime * 2.5));
            EngineLoop.RunFrames(90);
            Assert.Equal("3/" + max, viewer.fuelText.text);
            Assert.True(viewer.fuelChargeTimeText.enabled);

            // However long it waits, it stops at the level's max.
            ClockAhead(TimeSpan.FromSeconds(chargeTime * 100));
            EngineLoop.RunFrames(90);
            Assert.Equal(max + "/" + max, viewer.fuelText.text);
            Assert.False(viewer.fuelChargeTimeText.enabled);
        }
        finally
        {
            TimeServer.Stop();
        }
    }

    [Fact]
    public void EnteringAStageShortOfFuelOpensTheChargeWhosePlatinumFillsTheTankAndTheStageSpendsItsCost()
    {
        Global g = Begin();
        SceneLoader loader = GlobalUi.Instance.sceneLoader;
        loader.GotoMainMenu(SceneLoader.TransitionType.None);
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu"));
        EngineLoop.Step();
        // The data callback, behind the licence refusal.
        MainMenuLoadManager.Instance.SendMessage("OnLoadAll");
        int max = GameData.Instance.m_dicLevel[(int)g.level].maxFuel;
        int platinum = g.platinumCoin;
        g.DecreaseFuel(max);

        // The stage scroll's tap opens the stage's popup (Ulrich: Waltz, the tutorial, starts its fight only after its
        // lessons); its enter button finds the tank empty.
        MainMenuPopupManager.Instance.ShowStageEnterPopup("Ulrich");
        StageEnterPopupPanel enter = MainMenuPopupManager.Instance.stageEnterPopupPanel;
        Assert.True(RunUntil(() => enter.gameObject.activeSelf));
        Assert.Equal(GameData.Instance.m_dicStage["Ulrich"].energyCost.ToString(), enter.fuelCostText.text);
        enter.confirmButton.onClick.Invoke();
        ChargeFuelPopupPanel charge = MainMenuPopupManager.Instance.chargeFuelPopupPanel;
        Assert.True(RunUntil(() => charge.gameObject.activeSelf));
        Assert.False(loader.closingPanel.gameObject.activeSelf);

        // Paying platinum fills the tank, and the entry goes on through the door.
        charge.confirmButton.onClick.Invoke();
        Assert.Equal(max, (int)g.GetFuel());
        Assert.Equal(platinum - GameData.Instance.m_etcInfo.fuelChargePerCoin, (int)g.platinumCoin);
        Assert.True(loader.closingPanel.gameObject.activeSelf);
        loader.closingPanel.OnFinishClose();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "GamePlay"));
        EngineLoop.Step();

        // The stage's own start: its data callback, the walk-in and the start dialogue, the boss's intro (its animation
        // event), then the fight.
        StageLoadManager.Instance.SendMessage("OnResetUiText");
        EndDialogue();
        ((Ulrich)StageManager.Instance.enemy).OnFinishIntro2();
        Assert.True(RunUntil(() => StageManager.Instance.gameState == StageManager.GameState.Playing));
        Assert.Equal(max - GameData.Instance.m_dicStage["Ulrich"].energyCost, (int)g.GetFuel());
    }

    [Fact]
    public void AStageClearGivesItsExpAndTheLevelUpFillsTheNextLevelsFuelAndPaysGold()
    {
        Global g = Begin();
        StageInfo stage = GameData.Instance.m_dicStage["Waltz"];
        LevelInfo next = GameData.Instance.m_dicLevel[(int)g.level + 1];
        // Half the stage's exp short of the next level, with most of the fuel spent.
        g.IncreaseExp(next.currExp - stage.exp / 2);
        g.DecreaseFuel(3);
        Assert.Equal(1, (int)g.level);
        int gold = g.totalGold;

        GameResultManager result = ClearStage("Waltz");

        Assert.Equal(stage.exp.ToString("#,##0"), result.expText.text);
        Assert.Equal(2, (int)g.level);
        Assert.Equal(next.currExp + stage.exp / 2, (int)g.exp);
        Assert.Equal(next.maxFuel, (int)g.GetFuel());
        Assert.Equal(gold + int.Parse(result.totalGoldText.text, NumberStyles.AllowThousands) + next.goldReward, (int)g.totalGold);
    }
}
