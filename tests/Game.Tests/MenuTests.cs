using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The MainMenu jobs, each from the handler that the scene's button or animation event calls.
public class MenuTests : MainMenuTest
{
    static MainMenuPopupManager Popups
    {
        get { return MainMenuPopupManager.Instance; }
    }

    // A popup that a PopupController shows opens after its short delay.
    static T Shown<T>(T popup) where T : BasePopup
    {
        // The popup's name in the message says which popup failed to open within the RunUntil
        // limit of 10.
        Assert.True(RunUntil(() => popup.gameObject.activeSelf, 10), popup.name + " did not open");
        return popup;
    }

    // The closing door's (or fade's) animation event, then the frames to the next scene's load.
    static void ThroughTheDoor(SceneLoader loader, string scene)
    {
        // Exactly one of the two panels is expected to be closing; if neither is active, the next
        // assert fails.
        SceneDoorClosingPanel door = loader.closingPanel.gameObject.activeSelf ? loader.closingPanel : loader.fadeOutPanel;
        Assert.True(door.gameObject.activeSelf);
        bool loaded = false;
        // The handler uses |= so that once the wanted scene has loaded, later loads of other
        // scenes cannot clear the flag.
        Action<Scene, LoadSceneMode> onLoaded = (s, mode) => loaded |= s.name == scene;
        // It is subscribed before the close event, so a load that the event starts is not missed.
        SceneManager.sceneLoaded += onLoaded;
        try
        {
            door.OnFinishClose();
            Assert.True(RunUntil(() => loaded));
        }
        finally
        {
            // It is removed even when the wait fails, so no handler stays on the static event for
            // later tests.
            SceneManager.sceneLoaded -= onLoaded;
        }
        EngineLoop.Step();
    }

    [Fact]
    public void MainMenuLoadsItsSheetsListsTheStagesAndOpensItsDoor()
    {
        GotoMainMenu();

        AtlasContainer sheets = MainMenuLoadManager.Instance.GetComponent<AtlasContainer>();
        foreach (string sheet in new[] { "Player/Bodies/", "Ui/HelmetIcons", "Ui/WeaponIcons", "Ui/StageTitleBars", "Ui/BonusStageThumbnail" })
        {
            Assert.True(sheets.IsLoaded(sheet), sheet);
        }
        Assert.NotNull(MainMenuLoadManager.Instance.GetSprite("Ui/WeaponIcons", Global.Instance.primaryWeaponId));
        MainMenuManager menu = MainMenuManager.Instance;
        Assert.True(menu.tabScrollPanel.gameObject.activeSelf);
        // The stage scroll's rows start with the difficulty's first stage.
        StageInfoPanel[] rows = menu.stageScrollPanel.stageListTransform.GetComponentsInChildren<StageInfoPanel>();
        Assert.NotEmpty(rows);
        Assert.Equal(GameData.Instance.texts["StageName_Waltz"], rows[0].stageNameText.text);
        // Init's door: the opening panel plays once the frame has ended.
        Assert.True(GlobalUi.Instance.sceneLoader.openingPanel.gameObject.activeSelf);
    }

    [Fact]
    public void AStageChosenInTheScrollEntersUpToTheGamePlayLoad()
    {
        LoadGameData();
        LoadSave();
        Global.Instance.AddStageClearScore("Waltz", 10f, 1);
        GotoMainMenu();

        // The scroll's rows; the first is Waltz.
        StageInfoPanel row = MainMenuManager.Instance.stageScrollPanel.stageListTransform.GetComponentsInChildren<StageInfoPanel>()[0];
        row.GetComponent<Button>().onClick.Invoke();
        StageEnterPopupPanel enter = Shown(Popups.stageEnterPopupPanel);
        Assert.Equal(GameData.Instance.texts["StageName_Waltz"], enter.titleNameText.text);
        // The 10 passed to AddStageClearScore is shown as the total run, "10m".
        Assert.Equal("10m", enter.totalRunValueText.text);

        enter.confirmButton.onClick.Invoke();
        ThroughTheDoor(GlobalUi.Instance.sceneLoader, "GamePlay");
        Assert.Equal("Waltz", Global.Instance.stageId);
        // Entering from the stage scroll is not game mode.
        Assert.False(Global.Instance.isGameMode);
    }

    [Fact]
    public void ALockedStageIsRefusedWithItsMessage()
    {
        GotoMainMenu();
        // The scroll's second row, RifleSoldiers, opened by clearing Waltz, is shown dimmed on a new save; the third, the
        // boss Ulrich, first of its floors, is open.
        StageInfoPanel[] rows = MainMenuManager.Instance.stageScrollPanel.stageListTransform.GetComponentsInChildren<StageInfoPanel>();
        StageInfoPanel row = rows[1];
        Assert.Equal(GameData.Instance.texts["StageName_RifleSoldiers"], row.stageNameText.text);
        Assert.Equal(StageInfoPanel.k_DisableTextColor, row.stageNameText.color);
        Assert.NotEqual(StageInfoPanel.k_DisableTextColor, rows[2].stageNameText.color);
        row.GetComponent<Button>().onClick.Invoke();

        NormalPopupPanel refusal = Shown(Popups.upperNormalPopupPanel);
        Assert.Equal(GameData.Instance.texts["Popup_BlockEnterStage"], refusal.descriptionText.text);
        // This waits 10 frames, the same limit Shown uses, so an enter popup opened after its
        // delay would be visible by now.
        EngineLoop.RunFrames(10);
        Assert.False(Popups.stageEnterPopupPanel.gameObject.activeSelf);
    }

    // The game's clock (UnbiasedTime, from the time server) at noon of the next such day.
    static void ClockAt(DayOfWeek day)
    {
        DateTime now = DateTime.Now;
        // The day is always 7 to 13 days ahead and never today. For example, from Monday (1) to
        // Wednesday (3): (3 - 1 + 7) % 7 + 7 = 9 days.
        DateTime target = now.Date.AddDays(((int)day - (int)now.DayOfWeek + 7) % 7 + 7).AddHours(12);
        TimeServer.Skew = target - now;
        bool? answer = null;
        UnbiasedTime.Instance.StartCoroutine(UnbiasedTime.Instance.ConnectTimeServer(ok => answer = ok));
        // A false answer is not accepted: the wait runs to its limit and the assert fails.
        Assert.True(RunUntil(() => answer == true));
    }

    // The game mode tab's button shows the panel, whose rows are the game modes; the first one is GameMode1.
    static GameModeInfoPanel GameModeRow()
    {
        MainMenuManager.Instance.gameModeHorizontalButton.GetComponent<Button>().onClick.Invoke();
        GameModePanel panel = UnityEngine.Object.FindObjectOfType<GameModePanel>();
        Assert.NotNull(panel);
        return panel.gameModeListTransform.GetComponentsInChildren<GameModeInfoPanel>()[0];
    }

    [Fact]
    public void AGameModeIsEnteredOnlyOnItsDays()
    {
        // The time server is stopped in the finally block, even if an assert fails.
        TimeServer.Start();
        try
        {
            GotoMainMenu();
            ClockAt(DayOfWeek.Wednesday);
            GameModeRow().OnButtonClicked();
            GameModeEnterPopup enter = Shown(Popups.gameModeEnterPopupPanel);
            Assert.True(enter.disableEnterButton.gameObject.activeSelf);
            enter.disableEnterButton.onClick.Invoke();
            Assert.Equal(GameData.Instance.texts["GameMode_NoEventTime"], Shown(Popups.upperNormalPopupPanel).descriptionText.text);

            // On Saturday the same button lets the chain's first stage in.
            ClockAt(DayOfWeek.Saturday);
            // The popup opened on Wednesday is not reopened; the same button checks the clock
            // again when it is clicked.
            enter.disableEnterButton.onClick.Invoke();
            ThroughTheDoor(GlobalUi.Instance.sceneLoader, "GamePlay");
            Assert.Equal("GameMode1", Global.Instance.stageId);
            Assert.True(Global.Instance.isGameMode);
        }
        finally
        {
            TimeServer.Stop();
        }
    }

    [Fact]
    public void AClearedGameModeChainIsResetForItsGold()
    {
        LoadGameData();
        LoadSave();
        Global.Instance.AddStageClearScore("GameMode1", 0f, 0);
        Global.Instance.AddStageClearScore("GameMode2", 0f, 0);
        GotoMainMenu();
        int gold = Global.Instance.totalGold;
        int price = GameData.Instance.m_etcInfo.goldToResetGameModeStage;

        GameModeRow().OnButtonClicked();
        NormalPopupPanel ask = Shown(Popups.upperNormalPopupPanel);
        // The price is formatted with group separators in the current culture, for example 1500 as
        // "1,500".
        Assert.Equal(string.Format(GameData.Instance.texts["GameMode_ResetClear"], price.ToString("#,##0")), ask.descriptionText.text);
        ask.confirmButton.onClick.Invoke();
        EngineLoop.Step();

        // The restart and reload check that the reset and the payment were saved, not only held in
        // memory.
        Restart();
        LoadGameData();
        LoadSave();
        Assert.Equal(0, Global.Instance.GetStageTotalClearCount("GameMode1"));
        Assert.Equal(0, Global.Instance.GetStageTotalClearCount("GameMode2"));
        Assert.Equal(gold - price, (int)Global.Instance.totalGold);
    }

    // A save whose first chapter is cleared up to its last stage (Ulrich) and its cut scene played, which opens boss
    // rush 1 and, when MainMenu loads, the Hard difficulty.
    static void ClearTheFirstChapter()
    {
        LoadGameData();
        LoadSave();
        foreach (string stage in new[] { "Waltz", "RifleSoldiers", "RifleSoldiers2", "Ulrich" })
        {
            Global.Instance.AddStageClearScore(stage, 0f, 0);
        }
        Global.Instance.SetPlayedCutScene("1");
    }

    // A save where of the chapter only its last stage (Ulrich) counts as cleared, which opens boss rush 1 with Ulrich as
    // its only boss (not the tutorial stage Waltz), with Hard opened before and the player back on Normal, having read
    // the boss rush description.
    static void BackOnNormalAfterTheFirstChapter()
    {
        LoadGameData();
        LoadSave();
        Global.Instance.AddStageClearScore("Ulrich", 0f, 0);
        Global.Instance.SetPlayedCutScene("1");
        Global.Instance.StartNewDifficulty("Hard");
        Global.Instance.SetDifficulty("Normal");
        Global.Instance.isOpenBossRushMenu = true;
    }

    // The boss rush tab's button shows the panel, whose first row is boss rush 1.
    static BossRushMenuButton BossRushRow()
    {
        MainMenuManager.Instance.bossRushHorizontalButton.GetComponent<Button>().onClick.Invoke();
        BossRushMenuPanel panel = UnityEngine.Object.FindObjectOfType<BossRushMenuPanel>();
        Assert.NotNull(panel);
        return panel.gridLayoutTransform.GetComponentsInChildren<BossRushMenuButton>()[0];
    }

    [Fact]
    public void TheBossRushIsEnteredWhenItsFeeCanBePaid()
    {
        BackOnNormalAfterTheFirstChapter();
        GotoMainMenu();
        BossRushMenuButton row = BossRushRow();
        Assert.Equal("500", row.goldText.text);

        int gold = Global.Instance.totalGold;
        row.GetComponent<Button>().onClick.Invoke();
        Shown(Popups.bossRushPopupPanel).confirmButton.onClick.Invoke();
        ThroughTheDoor(GlobalUi.Instance.sceneLoader, "GamePlay");
        Assert.True(Global.Instance.isBossRushMode);
        Assert.Equal("Ulrich", Global.Instance.stageId);
        Assert.Equal(1, BossRushManager.Instance.currentLevel);
        // Entering the stage does not charge the fee yet.
        Assert.Equal(gold, (int)Global.Instance.totalGold);

        // The stage's data callback; the boss rush has no start dialogue nor intro: the walk-in, then the fight's start
        // charges the fee, once, and saves it.
        StageLoadManager.Instance.SendMessage("OnResetUiText");
        // The wait allows up to 1200 frames for the walk-in to reach Playing.
        Assert.True(RunUntil(() => StageManager.Instance.gameState == StageManager.GameState.Playing, 1200));
        EngineLoop.RunFrames(60);
        Assert.Equal(gold - 500, (int)Global.Instance.totalGold);
        Restart();
        LoadGameData();
        LoadSave();
        Assert.Equal(gold - 500, (int)Global.Instance.totalGold);
    }

    [Fact]
    public void TheBossRushIsRefusedWithoutTheGoldForItsFee()
    {
        BackOnNormalAfterTheFirstChapter();
        // This leaves 499 gold, one below the fee of 500.
        Global.Instance.DecreaseTotalGold(Global.Instance.totalGold - 499);
        GotoMainMenu();

        BossRushRow().GetComponent<Button>().onClick.Invoke();
        Shown(Popups.bossRushPopupPanel).confirmButton.onClick.Invoke();
        Assert.Equal(GameData.Instance.texts["Popup_InsufficientGold"], Shown(Popups.normalPopupPanel).descriptionText.text);
        // No closing door means that no scene load was started.
        Assert.False(GlobalUi.Instance.sceneLoader.closingPanel.gameObject.activeSelf);
    }

    [Fact]
    public void TheMenuGoesOnInTheHardDifficultyItOpensAndSwitchesBackToNormal()
    {
        ClearTheFirstChapter();
        GotoMainMenu();
        Assert.True(Global.Instance.ContainDifficulty("Hard"));
        // Loading MainMenu after the chapter is cleared switches the save to Hard.
        Assert.Equal("Hard", Global.Instance.difficultyId);

        MainMenuManager.Instance.OnDifficultyPopup();
        DifficultyPopupPanel popup = Shown(Popups.difficultyPopupPanel);
        Assert.True(popup.evilButton.interactable);
        popup.OnSelectNormalDifficulty();
        ThroughTheDoor(GlobalUi.Instance.sceneLoader, "MainMenu");
        // The loading sequence's callback is sent by hand after the reload.
        MainMenuLoadManager.Instance.SendMessage("OnLoadAll");
        Assert.True(Global.Instance.IsNormalDifficulty());

        Restart();
        LoadGameData();
        LoadSave();
        Assert.True(Global.Instance.IsNormalDifficulty());
        // Switching back to Normal does not remove Hard from the opened difficulties.
        Assert.True(Global.Instance.ContainDifficulty("Hard"));
    }

    [Fact]
    public void SettingsAndJoystickSettingsSurviveARestart()
    {
        GotoMainMenu();
        MainMenuManager.Instance.OnSettingPopup();
        SettingPopupPanel settings = Shown(Popups.settingPopupPanel);
        Assert.True(settings.soundToggle.isOn);
        // A tap flips the toggle, whose event runs the handler.
        settings.soundToggle.isOn = false;
        settings.OnToggleSound();
        settings.musicToggle.isOn = false;
        settings.OnToggleMusic();
        // The toggle is flipped from whatever it starts as; the resulting value is what must come
        // back after the restart.
        settings.forceTouchToogle.isOn = !settings.forceTouchToogle.isOn;
        settings.OnToogleForceTouch();
        bool forceTouch = settings.forceTouchToogle.isOn;

        settings.OnClickJoystickSetting();
        JoystickSettingPopupPanel joystick = Shown(GlobalUi.Instance.globalPopup.joystickSettingPopupPanel);
        joystick.joystickToggle_Left.isOn = false;
        // Right on and left off is expected to leave isLeftControl false.
        joystick.joystickToggle_Right.isOn = true;
        joystick.OnToggleJoystick();
        joystick.joystickFixedPosition.isOn = true;
        joystick.OnToggleFixedPosition();
        joystick.joystickHideDPad.isOn = true;
        joystick.OnToggleHideDPad();
        // The sensitivity bar's tap calls back with its new value.
        joystick.gameObject.SendMessage("OnSensitivityValueChange", 4, SendMessageOptions.RequireReceiver);
        EngineLoop.Step();

        Restart();
        LoadGameData();
        LoadSave();
        Global g = Global.Instance;
        Assert.False(g.soundOn);
        Assert.False(g.musicOn);
        Assert.Equal(forceTouch, g.forceTouchOn);
        Assert.False(g.isLeftControl);
        Assert.True(g.joystickFixedPosition);
        Assert.True(g.joystickHideDPad);
        // The sensitivity is read from PlayerPrefs, not from Global.
        Assert.Equal(4, PlayerPrefs.GetInt("JoystickSensitivity"));
    }

    [Fact]
    public void ALanguageChosenInTheSettingsIsSavedAndTheGameGoesBackToTitle()
    {
        GotoMainMenu();
        MainMenuManager.Instance.OnSettingPopup();
        SettingPopupPanel settings = Shown(Popups.settingPopupPanel);
        int japanese = GameData.GetGameLanguageIndex(SystemLanguage.Japanese);
        settings.languageDropdown.value = japanese;
        settings.OnLanguageDropdownValueChange();
        ThroughTheDoor(GlobalUi.Instance.sceneLoader, "Title");

        Restart();
        LoadGameData();
        LoadSave();
        Assert.Equal(SystemLanguage.Japanese, Global.Instance.language);
    }

    // The game's log lines while the action runs.
    static List<string> Logged(Action action)
    {
        List<string> lines = new List<string>();
        // Only the message text is kept; the stack and the log type are dropped.
        Application.LogCallback listen = (text, stack, type) => lines.Add(text);
        Application.logMessageReceived += listen;
        try
        {
            action();
        }
        finally
        {
            // The listener is removed even if the action throws, so later tests do not collect
            // into this list.
            Application.logMessageReceived -= listen;
        }
        return lines;
    }

    [Fact]
    public void CloudSaveAndLoadAskForTheSignInThatIsNotThereAndAutomaticSaveIsTurnedOffOnConfirm()
    {
        GotoMainMenu();
        MainMenuManager.Instance.OnSavePopup();
        SavePopupPanel save = Shown(Popups.savePopupPanel);
        // On Android the automatic save needs a signed-in game service: greyed out.
        Assert.Equal(0.15f, save.autoSaveCanvasGroup.alpha);
        Assert.False(save.autoSaveCanvasGroup.blocksRaycasts);

        List<string> log = Logged(() =>
        {
            save.OnCloudSave();
            save.OnCloudLoad();
        });
        // One line is expected from each of the two calls.
        Assert.Equal(2, log.Count(l => l.Contains("sign-in: not connected")));
        Assert.False(NativeManager.Instance.IsGameServiceConnected());

        Assert.True(save.autoSaveToggle.isOn);
        save.autoSaveToggle.isOn = false;
        save.OnToggleAutoSave();
        NormalPopupPanel ask = Shown(Popups.upperNormalPopupPanel);
        Assert.Equal(GameData.Instance.texts["MainUI_CloudPopup"], ask.descriptionText.text);
        ask.confirmButton.onClick.Invoke();
        EngineLoop.Step();

        Restart();
        LoadGameData();
        LoadSave();
        Assert.False(Global.Instance.isAutoCloudSave);
    }

    [Fact]
    public void TheServicesLoginAndTheLeaderboardAskForTheSignInAndTheLoginButtonStays()
    {
        GotoMainMenu();
        MainMenuManager.Instance.OnServicesPopup();
        ServicesPopupPanel services = Shown(Popups.servicesPopupPanel);
        Assert.True(services.loginButtonObject.activeSelf);
        Assert.False(services.logoutButtonObject.activeSelf);

        // Without a signed-in game service a boss rush row asks for the login, and its leaderboard button is off.
        BossRushMenuButton row = BossRushRow();
        Assert.Equal(GameData.Instance.texts["BonusGame_NeedLogin"], row.stateText.text);
        Assert.False(row.leaderboardButton.interactable);
        List<string> log = Logged(() =>
        {
            services.OnLogin();
            row.leaderboardButton.onClick.Invoke();
        });
        // onClick.Invoke runs the listeners even though the button is not interactable, so the
        // leaderboard handler's own sign-in check is what gives the second line.
        Assert.Equal(2, log.Count(l => l.Contains("sign-in: not connected")));
        Assert.True(services.loginButtonObject.activeSelf);
    }

    [Fact]
    public void RatingTheGameOpensTheStorePageAndIsSaved()
    {
        GotoMainMenu();
        // What the chapter-open popup calls back when a new chapter made the rating condition.
        MainMenuManager.Instance.SendMessage("RateUsPopup");
        RatingPopupPanel rating = Shown(GlobalUi.Instance.globalPopup.ratingPopupPanel);
        List<string> log = Logged(() => rating.confirmButton.onClick.Invoke());
        // The prefix is that of a store page link on Android.
        Assert.Contains(log, l => l.StartsWith("Application.OpenURL: market://details?id="));
        EngineLoop.Step();

        Restart();
        LoadGameData();
        LoadSave();
        Assert.Equal(Global.RateUs.Rated, Global.Instance.rateUs);
    }

    // Touches past the last line record the dialogues as read and close the panel; its closing animation's event ends it.
    static void TouchThroughTheMenuDialogues(MenuCommunicationPanel talk)
    {
        // The cap of 20 touches makes a dialogue that never ends fail the next assert instead of
        // looping forever.
        for (int i = 0; i < 20 && Global.Instance.GetNewMenuDialogueCount() > 0; i++)
        {
            talk.OnTouchScreen();
        }
        Assert.Equal(0, Global.Instance.GetNewMenuDialogueCount());
        // The closing animation's event is called by hand.
        talk.OnFinishClose();
    }

    [Fact]
    public void TheMenuDialoguesRunWhenTheDoorOpensAndAreKeptAsRead()
    {
        GotoMainMenu();
        // A new save starts with exactly one new menu dialogue.
        Assert.Equal(1, Global.Instance.GetNewMenuDialogueCount());
        string startPoint = Global.Instance.GetNewFirstStartPointMenuDialogue(0);

        // The door's and then the panel's opening animations end.
        GlobalUi.Instance.sceneLoader.openingPanel.OnDeactive();
        MenuCommunicationPanel talk = MainMenuManager.Instance.communicationPanel;
        Assert.True(talk.gameObject.activeSelf);
        talk.OnFinishOpen();
        EngineLoop.Step();
        // This is the first line of the start point read above.
        MenuDialogueInfo line = GameData.Instance.m_dicMenuDialogue[startPoint][0];
        CommunicationTextBalloon balloon = talk.communicationController.upperTextBalloon;
        Assert.Equal(GameData.Instance.texts[line.messageTextId], balloon.messageText.text);
        Assert.Equal(GameData.Instance.texts["Dialogue_CharacterName_" + line.characterName], balloon.nameText.text);

        TouchThroughTheMenuDialogues(talk);
        Assert.False(talk.gameObject.activeSelf);
        EngineLoop.Step();

        Restart();
        LoadGameData();
        LoadSave();
        // After the restart, the start point counts as old, so the dialogue does not run again.
        Assert.True(Global.Instance.ContainOldMenuDialogue(startPoint));
    }

    [Fact]
    public void ACompletedAchievementClaimedFromItsRowPaysOnceAndIsSaved()
    {
        GotoMainMenu();
        // The loading sequence's step after the licence starts the achievements; a Dynamite used completes Ach_Weapon
        // (Demolisher, 10 gold).
        AchievementManager.Instance.Init();
        Global.Instance.IncreaseLog("UseWeapon", 1, "Dynamite");
        UnityEngine.Object.FindObjectOfType<AchievementButton>().OnClick();
        AchievementPopupPanel panel = Shown(Popups.achivementPopupPanel);
        // Only a completed row's button works.
        AchievementProgressInfo row = panel.objectPool.GetComponentsInChildren<AchievementProgressInfo>()
            .Single(r => r.GetComponent<Button>().interactable);
        Assert.Equal("Demolisher", row.nameText.text);

        int gold = Global.Instance.totalGold;
        row.OnClickButton();
        // The second click must not pay again: the gold rises by 10, not 20.
        row.OnClickButton();
        Assert.Equal(gold + 10, (int)Global.Instance.totalGold);
        Assert.Equal("Gained 10 gold.", Shown(Popups.achievementClearPopupPanel).text.text);
        // When the message closes, the list shows the row as claimed.
        Assert.True(RunUntil(() => panel.objectPool.GetComponentsInChildren<AchievementConfirmInfo>()
            .Any(r => r.GetType() == typeof(AchievementConfirmInfo) && r.nameText.text == "Demolisher"), 300));

        Restart();
        LoadGameData();
        LoadSave();
        Assert.Equal(gold + 10, (int)Global.Instance.totalGold);
        Assert.Equal(AchievementManager.State.Confirmed, Global.Instance.GetAchievementState("Ach_Weapon"));
    }

    [Fact]
    public void TheSachikaCouponsOpenOnlyAfterTheNormalArea()
    {
        GotoMainMenu();
        UnityEngine.Object.FindObjectOfType<SachikaCouponButton>().GetComponent<Button>().onClick.Invoke();
        Assert.Equal(GameData.Instance.texts["Popup_CanOpenAfterNormalMode"], Shown(Popups.upperNormalPopupPanel).descriptionText.text);
        // The refusal opens no coupon panel.
        Assert.Null(UnityEngine.Object.FindObjectOfType<SachikaCouponPanel>());

        Restart();
        LoadGameData();
        LoadSave();
        // Clearing ElectricSoldiers_V2 is what this test takes as the end of the Normal area.
        Global.Instance.AddStageClearScore("ElectricSoldiers_V2", 0f, 0);
        NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.SachikaCoupon);
        GotoMainMenu();
        UnityEngine.Object.FindObjectOfType<SachikaCouponButton>().GetComponent<Button>().onClick.Invoke();
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<SachikaCouponPanel>());
        // Opening the coupon panel clears its new mark.
        Assert.False(NewMarkManager.Instance.HasNew(NewMarkManager.NewIconMarkType.SachikaCoupon));
    }

    [Fact]
    public void TheCutSceneMenuReplaysThePrologueUpToTheCutSceneLoad()
    {
        GotoMainMenu();
        MainMenuManager.Instance.cutSceneHorizontalButton.GetComponent<Button>().onClick.Invoke();
        CutSceneMenuPanel menu = UnityEngine.Object.FindObjectOfType<CutSceneMenuPanel>();
        Assert.NotNull(menu);
        // The name is the chapter's long number and its name joined by one space.
        Assert.Equal(GameData.Instance.texts["ChapterNumLongTextId_Prologue"] + " " + GameData.Instance.texts["ChapterName_Prologue"],
            menu.prologueButton.nameText.text);

        menu.prologueButton.OnButtonClick();
        ThroughTheDoor(GlobalUi.Instance.sceneLoader, "CutScene");
        // The prologue replays as CutScene0.
        Assert.Equal("CutScene0", CutSceneLoadManager.targetCutSceneIdByMainMenu);
    }

    [Fact]
    public void GoingToTheBackgroundSchedulesTheNotificationsAtTheirTimes()
    {
        LoadGameData();
        LoadSave();
        Global g = Global.Instance;
        // The daily box is open and its box was just taken; the dynamite's upgrade has just started developing, and the
        // tank is empty.
        g.AddNewMenuDialogue("ClearStageRifleSoldiers");
        g.isOpenDailyBoxMenu = true;
        g.SetAndGetDailyBoxCount();
        // One box is taken from the count just set, so the box is charging again.
        g.DecreaseDailyBox(1);
        WeaponSaveData dynamite = g.GetWeapon("Dynamite");
        dynamite.state = Global.WeaponState.Developing;
        dynamite.nextUpgradeCount = 1;
        dynamite.developStartTime = UnbiasedTime.Instance.UtcNow();
        int maxFuel = GameData.Instance.m_dicLevel[(int)g.level].maxFuel;
        // Taking maxFuel empties the tank at the current level.
        g.DecreaseFuel(maxFuel);
        GotoMainMenu();

        ApplicationManager.Instance.gameObject.SendMessage("OnApplicationPause", true, SendMessageOptions.RequireReceiver);
        // Index 1 is used because nextUpgradeCount was set to 1.
        int develop = GameData.Instance.m_dicWeapon["Dynamite"].upgradeList[1].time;
        int fuel = GameData.Instance.m_etcInfo.fuelChargeTime;
        int box = GameData.Instance.m_etcInfo.dailyBoxChargeTime;
        var scheduled = PlatformServices.ScheduledNotifications;
        // Each window allows up to 5 seconds to pass since setup. For example, a box time of 3600
        // accepts 3596 to 3600.
        Assert.Contains(scheduled, n => n.message == GameData.Instance.texts["LocalNotification_DailyBox_Complete"] && n.secondsFromNow > box - 5 && n.secondsFromNow <= box);
        Assert.Contains(scheduled, n => n.message == GameData.Instance.texts["LocalNotification_DailyBox_FullAfter12"]
            && n.secondsFromNow > box + 12 * 3600 - 5 && n.secondsFromNow <= box + 12 * 3600);
        Assert.Contains(scheduled, n => n.message == GameData.Instance.texts["LocalNotification_Weapon_Upgrade"] && n.secondsFromNow > develop - 5 && n.secondsFromNow <= develop);
        // An empty tank is full after maxFuel charges. For example, a fuel time of 600 and a
        // maxFuel of 5 accept more than 2400 and up to 3000 seconds.
        Assert.Contains(scheduled, n => n.message == GameData.Instance.texts["LocalNotification_Fuel"]
            && n.secondsFromNow > fuel * (maxFuel - 1) && n.secondsFromNow <= fuel * maxFuel);

        // Back in the game, they are cancelled.
        ApplicationManager.Instance.gameObject.SendMessage("OnApplicationPause", false, SendMessageOptions.RequireReceiver);
        // Resuming cancels every scheduled notification, not only these four.
        Assert.Empty(PlatformServices.ScheduledNotifications);
    }

    [Fact]
    public void TheBackKeyClosesTheTopPopupOrAsksToQuit()
    {
        GotoMainMenu();
        // The menu dialogues, which hold the back key, are over.
        GlobalUi.Instance.sceneLoader.openingPanel.OnDeactive();
        MainMenuManager.Instance.communicationPanel.OnFinishOpen();
        TouchThroughTheMenuDialogues(MainMenuManager.Instance.communicationPanel);
        MainMenuManager.Instance.OnSettingPopup();
        SettingPopupPanel settings = Shown(Popups.settingPopupPanel);

        Input.ReleaseKey(KeyCode.Escape);
        List<string> log = Logged(EngineLoop.Step);
        // The first back press closes the settings popup and raises no native dialog.
        Assert.DoesNotContain(log, l => l.StartsWith("[Native popup]"));

        // The popup took the key and let it go: the next one asks to quit.
        Input.ReleaseKey(KeyCode.Escape);
        log = Logged(EngineLoop.Step);
        Assert.Contains(log, l => l.StartsWith("[Native popup] dialog \"" + GameData.Instance.texts["Popup_Title_ExitGame"]));
        UnityEngine.Object.FindObjectOfType<MNAndroidDialog>().onPopUpCallBack("0");
        Assert.True(EngineLoop.QuitRequested);
    }
}
