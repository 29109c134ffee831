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

        // Hooked again, it stays on the line while another fish swims into a shark (which hides), away from the line.
        fish.gameObject.SendMessage("OnTriggerEnter2D", line, SendMessageOptions.RequireReceiver);
        GameObject shark = new GameObject("shark");
        shark.transform.position = new Vector3(50f, 0f, 0f);
        shark.AddComponent<Animator>();
        shark.tag = "Obstacle";
        FishingTimeFish other = stage.GetComponentsInChildren<FishingTimeFish>()[1];
        other.gameObject.SendMessage("OnTriggerEnter2D", shark.AddComponent<BoxCollider2D>(), SendMessageOptions.RequireReceiver);
        Assert.Same(fish, stage.catchingFish);
        Assert.True(RunUntil(() => stage.catchingFish == null, 60));
        Assert.Equal(2 * fish.score, stage.score);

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
    public void WitchIdolScoresTheJewelsAndTheDistanceRunAndAFallCostsFiveSeconds()
    {
        WitchIdol stage = (WitchIdol)Enter("WitchIdol", "X_WitchIdol");
        int gold = (int)Global.Instance.totalGold;

        // The prefab's course (a tile line and its jewel line): flat ground with a jewel on every other tile. The
        // prefab's jewels are pickups (tagged Item, with a trigger) that the scrolling tiles carry into Sachika.
        stage.tileController.loopTileArray = new[] { "11", "01" };
        BonusStageController pad = StartGame();
        foreach (WitchIdolTile tile in stage.tileController.GetComponentsInChildren<WitchIdolTile>(true))
        {
            tile.jewelObject.tag = "Item";
            tile.jewelObject.AddComponent<CircleCollider2D>().isTrigger = true;
        }
        // In 1 s she takes the three jewels of the first tiles and two more that the course brings.
        EngineLoop.RunFrames(60);
        Assert.Equal("29", stage.remainTimeText.text);
        Assert.Equal("7m", stage.moveDistanceText.text);
        Assert.Equal("x5", stage.gainJewelText.text);

        // A hole drops her below the course (the stand-in has no solver to hold her on the tiles): the run and the
        // clock stop while the fade-out plays; its events take 5 s off and put her and the course back at the start.
        stage.sachika.transform.localPosition = new Vector3(0f, -1f, 0f);
        EngineLoop.RunFrames(60);
        Assert.Equal("29", stage.remainTimeText.text);
        Assert.Equal("7m", stage.moveDistanceText.text);
        stage.fadeOutAnimation.OnResetPosition();
        stage.fadeOutAnimation.OnFinishFadeOut();
        Assert.Equal("24", stage.remainTimeText.text);
        Assert.Equal(Vector3.zero, stage.sachika.transform.localPosition);

        // The time left runs out: the score is 10 a jewel and 1 a unit of the distance run (25 s at its speed).
        RunToResult(stage);
        int jewels = int.Parse(stage.gainJewelText.text.Substring(1));
        int score = jewels * stage.scorePerJewel + Mathf.CeilToInt(25 * stage.moveSpeed) * stage.scorePerMoveDistance;
        Assert.Equal(score, stage.score);
        Assert.Equal(gold + GoldFor("WitchIdol", score), (int)Global.Instance.totalGold);
        Assert.Equal(score, Global.Instance.GetBonusStageHighScore("WitchIdol"));
    }

    [Fact]
    public void BombBoxScoresGoodBoxesFiredInTimeAndCostsAWrongOrLateChoice()
    {
        BombBox stage = (BombBox)Enter("BombBox");
        // The prefab's conveyor holds its boxes as children: asking the placeholder for the fifth grows five.
        stage.conveyor.transform.GetChild(4);
        BonusStageController pad = StartGame();
        Animator belt = stage.conveyor.GetComponent<Animator>();
        Animator leo = stage.leo.GetComponent<Animator>();
        // The belt stops with a box at the fire point and waits for the fire (1) or skip (0) button.
        System.Func<BombBoxBox> next = () =>
        {
            Assert.True(RunUntil(() => belt.speed == 0f, 60));
            return System.Array.Find(stage.conveyor.boxs, b => b.currentIndex == 0);
        };

        // Right choices (at most three boxes of a kind come in a row): a good box fired at once scores the top tier
        // as Leo's fire animation ends, its wick lit; a bad box skipped scores nothing.
        int expected = 0;
        BombBoxBox box;
        for (int i = 0; i < 4; i++)
        {
            box = next();
            pad.OnButtonClick(box.isGoodBox ? 1 : 0);
            if (box.isGoodBox)
            {
                stage.leo.OnFinishFire();
                Assert.True(box.wick.activeSelf);
                expected += stage.scores[0];
            }
            Assert.Equal(expected, stage.score);
        }

        // A good box skipped costs 2.
        while (!(box = next()).isGoodBox)
        {
            pad.OnButtonClick(0);
        }
        pad.OnButtonClick(0);
        expected += stage.skipGoodBoxScore;
        Assert.Equal(expected, stage.score);

        // A bad box fired blows up in Leo's hands, for nothing; the belt waits for his animation's end.
        while ((box = next()).isGoodBox)
        {
            pad.OnButtonClick(1);
            stage.leo.OnFinishFire();
            expected += stage.scores[0];
        }
        pad.OnButtonClick(1);
        stage.leo.OnFinishFire();
        Assert.False(box.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(MetaData.FireFail, leo.GetCurrentAnimatorStateInfo(0).fullPathHash);
        EngineLoop.RunFrames(60);
        Assert.Equal(0f, belt.speed);
        stage.leo.OnFinishFireFail();

        // A box left past the last split (1 s) fails: Leo's fail animation, the gauge empty, the buttons dead.
        next();
        EngineLoop.RunFrames(61);
        Assert.Equal(MetaData.ANI_HASH_LEO_FAIL, leo.GetCurrentAnimatorStateInfo(0).fullPathHash);
        Assert.Equal(0f, stage.fireTimerGageTransform.localScale.x);
        pad.OnButtonClick(1);
        Assert.Equal(MetaData.ANI_HASH_LEO_FAIL, leo.GetCurrentAnimatorStateInfo(0).fullPathHash);
        Assert.Equal(expected, stage.score);

        // Its end moves the belt on; the boxes left alone fail the same way until the round ends on its timer.
        stage.leo.OnFinishHit();
        Assert.Equal(1f, belt.speed);
        RunToResult(stage);
        Assert.Equal(expected, Global.Instance.GetBonusStageHighScore("BombBox"));
    }
}
