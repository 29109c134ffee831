using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The bonus stages, each played through its controller pad to its result by its own rules.
public class BonusStageTests : GameTest
{
    // The stage's scene after the enter popup's confirm, its data callback (behind the licence refusal) and the end
    // of its opening animation.
    static BonusStage Enter(string bonusStageId, string cartridgeItemId = null)
    {
        LoadGameData();
        LoadSave();
        if (cartridgeItemId != null)
        {
            Global.Instance.AddItem(cartridgeItemId, 1);
        }
        Global.Instance.selectedBonusStageId = bonusStageId;
        GlobalUi.Instance.sceneLoader.GotoBonusStage();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "BonusStage"));
        EngineLoop.Step();
        BonusStageLoadManager load = BonusStageLoadManager.Instance;
        load.SendMessage("OnDownloadBonusStage");
        Assert.True(RunUntil(() => load.GetComponent<AtlasContainer>().IsLoaded("Ui/BonusStageThumbnail")));
        load.openAnimation.SendMessage("OnCompleteOpenAnimation");
        return BonusStageManager.Instance.bonusStageParent.GetComponentInChildren<BonusStage>();
    }

    // The pad of the stage's <id>Controller prefab, which its buttons call; the first two clicks leave the title and
    // the tutorial.
    static BonusStageController StartGame()
    {
        BonusStageController pad = BonusStageManager.Instance.bonusStageControllerParent.GetComponentInChildren<BonusStageController>();
        pad.OnButtonClick(0);
        pad.OnButtonClick(0);
        return pad;
    }

    // The round's end: its time limit, then the time-over sign's 3 s, then the result with the score and the gold.
    static void RunToResult(BonusStage stage)
    {
        Assert.True(RunUntil(() => stage.isGameTimeOver, (stage.gameTimeLimit + 1) * 60));
        Assert.True(RunUntil(() => stage.resultScoreText.text.Length > 0, 4 * 60));
        Assert.Contains(stage.score.ToString("#,##0"), stage.resultScoreText.text);
    }

    static int GoldFor(string bonusStageId, int score)
    {
        return Mathf.FloorToInt(score * GameData.Instance.m_dicBonusStage[bonusStageId].gammeOverScore);
    }

    [Fact]
    public void AFreeStageEndsOnItsTimerAndItsResultLeadsBackToMainMenu()
    {
        // The setup: the stage of the bundle under its parent, on its title with the credits of a free stage, and the
        // pad of its <id>Controller prefab under the pad's parent.
        BonusStage stage = Enter("BonusStage2Work");
        Assert.IsType<BonusStage2Work>(stage);
        Assert.Equal(string.Format(GameData.Instance.texts["BonusGame_Credits"], 99), stage.creditsText.text);
        Transform pads = BonusStageManager.Instance.bonusStageControllerParent;
        Assert.Equal("BonusStage2WorkController(Clone)", pads.GetChild(0).name);
        BonusStageController pad = StartGame();

        EngineLoop.RunFrames(stage.gameTimeLimit * 60 - 10);
        Assert.False(stage.isGameTimeOver);
        Assert.Equal(0, stage.resultScoreText.text.Length);
        RunToResult(stage);

        // The result's button offers a retry on the credits left (a free stage has 99); its cancel closes the stage,
        // and the closing animation's end goes to MainMenu.
        pad.OnButtonClick(0);
        BonusStagePopup popup = BonusStageManager.Instance.bonusStagePopup;
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(string.Format(GameData.Instance.texts["BonusGame_Retry"], 99), popup.descriptionText.text);
        popup.OnCancelClick();
        List<string> loaded = new List<string>();
        System.Action<Scene, LoadSceneMode> onLoaded = (scene, mode) => loaded.Add(scene.name);
        SceneManager.sceneLoaded += onLoaded;
        BonusStageManager.Instance.closeAnimation.SendMessage("OnCompleteCloseAnimation");
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu"));
        SceneManager.sceneLoaded -= onLoaded;
        Assert.Equal(new[] { "LoadingScene", "MainMenu" }, loaded);
    }

    [Fact]
    public void FishingSpendsACartridgeAndScoresTheFishReeledUpToTheCatchLine()
    {
        FishingTime stage = (FishingTime)Enter("FishingTime", "X_FishingTime");
        int gold = (int)Global.Instance.totalGold;
        Assert.Equal(string.Format(GameData.Instance.texts["BonusGame_Credits"], 1), stage.creditsText.text);
        BonusStageController pad = StartGame();
        Assert.Equal(0, (int)Global.Instance.GetItemCount("X_FishingTime"));

        // The joystick lengthens the rod up to its longest.
        pad.OnJoyStickMove(new Vector2(20f, 0f));
        EngineLoop.RunFrames(120);
        Assert.Equal(stage.maxRodSize, stage.fishingRod.localScale.x);
        pad.OnStopJoyStick();

        // A fish of the pond touching the line is hooked; holding the button reels it up faster, and at the catch
        // line it scores and swims off again.
        FishingTimeFish fish = stage.GetComponentsInChildren<FishingTimeFish>()[0];
        Collider2D line = stage.hook.GetComponent<Collider2D>();
        line.gameObject.tag = "Player";
        fish.gameObject.SendMessage("OnTriggerEnter2D", line, SendMessageOptions.RequireReceiver);
        Assert.Same(fish, stage.catchingFish);
        pad.OnButtonPointerDown(1);
        Assert.True(RunUntil(() => stage.catchingFish == null, 60));
        Assert.Equal(fish.score, stage.score);

        // The fish that touch the line later are hooked and reeled the same way, until the time is up; the result pays
        // the score's gold; it, the high score and the spent cartridge are saved.
        RunToResult(stage);
        int score = stage.score;
        Assert.Equal(0, score % fish.score);
        Restart();
        LoadGameData();
        LoadSave();
        Assert.Equal(score, Global.Instance.GetBonusStageHighScore("FishingTime"));
        Assert.Equal(0, (int)Global.Instance.GetItemCount("X_FishingTime"));
        Assert.Equal(gold + GoldFor("FishingTime", score), (int)Global.Instance.totalGold);
    }

    [Fact]
    public void AnIcecreamOrderScoresByHowFullEachConeIsAndAWrongConeSendsTheGuestAway()
    {
        IcecreamShop stage = (IcecreamShop)Enter("IcecreamShop");
        int gold = (int)Global.Instance.totalGold;
        BonusStageController pad = StartGame();

        // The guest's entrance ends: an order, one cone per slot, each made by holding its button and released
        // between half and three quarters full (the lowest grade).
        stage.guestController.OnEnterFinish();
        int expected = 0;
        foreach (OrderIcecream order in stage.orderIcecreamArray)
        {
            pad.OnButtonPointerDown(order.index);
            EngineLoop.RunFrames(36);
            pad.OnButtonPointerUp(order.index);
            expected += stage.scorePerLevelArray[0];
        }
        Assert.Equal(expected, stage.score);

        // The next guest's order: a wrong cone fails it at once.
        stage.guestController.OnEnterFinish();
        int wrong = (stage.orderIcecreamArray[0].index + 1) % stage.icecreamImageArray.Length;
        pad.OnButtonPointerDown(wrong);
        Assert.Same(stage.missFaceImage, stage.yuiFace.sprite);
        Assert.Equal(expected, stage.score);

        RunToResult(stage);
        Assert.Equal(gold + GoldFor("IcecreamShop", expected), (int)Global.Instance.totalGold);
        Assert.Equal(expected, Global.Instance.GetBonusStageHighScore("IcecreamShop"));
    }

    [Fact]
    public void SettingEveryBombInTimeScoresDoubleAndAWrongColourStopsTheHandsUntilTheirHitEnds()
    {
        SetTheBomb stage = (SetTheBomb)Enter("SetTheBomb");
        BonusStageController pad = StartGame();

        // Each point's colour is the button that sets its bomb; all of a level within the double-score time.
        foreach (SetTheBombPoint point in stage.pointArray)
        {
            pad.OnButtonClick(point.selectedColor);
        }
        Assert.Equal(stage.scorePerLevel * 2, stage.score);

        // A wrong colour: the hands are hit and take no input until their hit animation ends, then a new level.
        SetTheBombPoint first = stage.pointArray[0];
        pad.OnButtonClick((first.selectedColor + 1) % first.imageArray.Length);
        pad.OnButtonClick(first.selectedColor);
        Assert.Equal(stage.scorePerLevel * 2, stage.score);
        stage.hands.OnFinishHit();
        EngineLoop.RunFrames(3 * 60);
        foreach (SetTheBombPoint point in stage.pointArray)
        {
            pad.OnButtonClick(point.selectedColor);
        }
        Assert.Equal(stage.scorePerLevel * 3, stage.score);

        RunToResult(stage);
        Assert.Equal(stage.scorePerLevel * 3, Global.Instance.GetBonusStageHighScore("SetTheBomb"));
    }

    [Fact]
    public void TheBombBoxRoundEndsOnItsTimer()
    {
        BombBox stage = (BombBox)Enter("BombBox");
        BonusStageController pad = StartGame();

        // No box is at the fire point yet: the fire and skip buttons do nothing.
        pad.OnButtonClick(1);
        pad.OnButtonClick(0);
        Assert.Equal(0, stage.score);
        RunToResult(stage);
    }
}
