using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The game's own helper classes (Utils, UnbiasedTime, Singleton, NativeManager, Spectrum,
// FloatingJoystick) in the jobs that rest on them.
public class OwnClassTests : GameTest
{
    // The loading sequence's data steps in its order.
    static void LoadPlayer()
    {
        LoadGameData();
        LoadSave();
    }

    // Asks the time server as UnbiasedTime does on start, with the server's clock ahead by skew.
    static void AskTimeServer(TimeSpan skew)
    {
        // The skew is set before the coroutine starts, so the answer it gets already carries the
        // shifted clock.
        TimeServer.Skew = skew;
        bool? answer = null;
        UnbiasedTime.Instance.StartCoroutine(UnbiasedTime.Instance.ConnectTimeServer(ok => answer = ok));
        // RunUntil pumps frames until the callback has run; answer stays null until then.
        Assert.True(RunUntil(() => answer != null));
        // The ask must succeed, or the offset is left unchanged and later time checks would read
        // the old clock.
        Assert.True(answer.Value);
    }

    [Fact]
    public void LicenceRefusalIsSavedWithoutCallingBack()
    {
        // The loading sequence's step after the player data.
        LoadPlayer();
        bool licensed = false;
        // On a refusal this callback must not run.
        NativeManager.Instance.CheckAppLicense(() => licensed = true);
        EngineLoop.RunFrames(30);

        Assert.False(licensed);
        Assert.Equal((int)AN_LicenseStatusCode.NOT_LICENSED, (int)Global.Instance.appLicensingState);

        // After a restart the refusal comes back from the save alone, with no new licence check.
        Restart();
        LoadPlayer();
        Assert.Equal((int)AN_LicenseStatusCode.NOT_LICENSED, (int)Global.Instance.appLicensingState);
    }

    [Fact]
    public void PackPopupTickedDoNotShowTodayComesBackTheNextDay()
    {
        TimeServer.Start();
        try
        {
            // Nothing reads the game's clock until UnbiasedTime has its first offset from the
            // server.
            Assert.True(RunUntil(() => UnbiasedTime.Instance.ntpTimeOffset != null));
            LoadPlayer();
            GlobalUi ui = GlobalUi.Instance;
            // Behind the licence: the store's products, one icon each in the GlobalUi prefab.
            ui.cashProductIconArray = new Sprite[10];
            ui.unityInAppPurchasing.Init();
            // As the prefab has it: the panel hidden under the upper popup controller, its toggle
            // wired to the panel.
            KillerPackPopupPanel panel = ui.globalPopup.killerPackPopupPanel;
            panel.transform.SetParent(ui.globalPopup.upperPopupController.transform);
            panel.gameObject.SetActive(false);
            panel.doNotShowTodayToggle.onValueChanged.AddListener(isOn => panel.OnToogleDoNotShowToday());
            Global.Instance.StartKillerPack();
            MainMenuManager menu = MainMenuManager.Instance;

            menu.SendMessage("ShowSpecialPacksPopup");
            Assert.True(RunUntil(() => panel.gameObject.activeSelf, 10));
            Assert.True(panel.doNotShowTodayToggle.gameObject.activeSelf);
            Assert.False(panel.doNotShowTodayToggle.isOn);

            // The tick is set before cancel, so the close has it to record.
            panel.doNotShowTodayToggle.isOn = true;
            panel.cancelButton.onClick.Invoke();
            panel.OnDeactive();
            menu.SendMessage("ShowSpecialPacksPopup");
            // A fixed frame count, because the expected outcome is that nothing opens.
            EngineLoop.RunFrames(10);
            Assert.False(panel.gameObject.activeSelf);

            // One day of server skew moves "today" past the day the box was ticked.
            AskTimeServer(TimeSpan.FromDays(1));
            menu.SendMessage("ShowSpecialPacksPopup");
            Assert.True(RunUntil(() => panel.gameObject.activeSelf, 10));
            Assert.False(panel.doNotShowTodayToggle.isOn);
        }
        finally
        {
            TimeServer.Stop();
        }
    }

    [Fact]
    public void TimersRunOnTheServersClock()
    {
        TimeServer.Start();
        try
        {
            Assert.True(RunUntil(() => UnbiasedTime.Instance.ntpTimeOffset != null));
            // A 60-second timer started 10 seconds ago has about 50 left; the lower bound of 48
            // allows for frames run in between.
            DateTime start = UnbiasedTime.Instance.UtcNow().AddSeconds(-10);
            Assert.InRange(Utils.GetRemainTime(start, 60).TotalSeconds, 48, 50.5);

            // An hour ahead, the timer has long run out: the remaining time is not positive and
            // its text shows all zeros.
            AskTimeServer(TimeSpan.FromHours(1));
            Assert.True(Utils.GetRemainTime(start, 60) <= TimeSpan.Zero);
            Assert.Equal("00:00:00", Utils.GetRemainTimeText(start, 60));
            Assert.True(Utils.GetElapsedTime(start) > TimeSpan.FromHours(1));
        }
        finally
        {
            TimeServer.Stop();
        }

        // 4 days 14 hours is 110 hours; the hours are not wrapped at 24.
        Assert.Equal("110:00:05", Utils.TimeSpanToStringHHMMSS(new TimeSpan(4, 14, 0, 5)));
        // 3723 s is 1 h 2 min 3 s; with true the parts are spaced as shown.
        Assert.Equal("01 : 02 : 03", Utils.TimeToStringHHMMSS(3723, true));
        // 3665 s is 61 min 5 s; the minutes are not wrapped at 60.
        Assert.Equal("61:05", Utils.TimeToStringMMSS(3665));
        // The weekly countdown: the hour already passed today is a week away.
        Assert.InRange(Utils.RemainTimeNext(UnbiasedTime.Instance.Now().DayOfWeek, 0), 6 * 86400, 7 * 86400);
    }

    [Fact]
    public void KoreanParticleFollowsTheWordBeforeIt()
    {
        // The particle follows the last syllable: with a final consonant (권총) it is 을, without one
        // (나이프) it is 를.
        Assert.Equal("권총을 얻었다", Utils.SelectPostPosition("권총을(를) 얻었다"));
        Assert.Equal("나이프를 얻었다", Utils.SelectPostPosition("나이프을(를) 얻었다"));
        // A final ㄹ (칼) takes 로, as a vowel does; other final consonants (총) take 으로.
        Assert.Equal("칼로 공격", Utils.SelectPostPosition("칼(으)로 공격"));
        Assert.Equal("총으로 공격", Utils.SelectPostPosition("총(으)로 공격"));
        // Digits go by how they are read: 3 ends in a consonant, 2 in a vowel.
        Assert.Equal("3을 처치", Utils.SelectPostPosition("3를(을) 처치"));
        Assert.Equal("2를 처치", Utils.SelectPostPosition("2를(을) 처치"));
        // Rich-text tags are skipped when finding the word before the particle.
        Assert.Equal("<color=red>권총</color>을 얻었다", Utils.SelectPostPosition("<color=red>권총</color>을(를) 얻었다"));
        // Latin letters are left as written, both choices kept.
        Assert.Equal("AK을(를) 얻었다", Utils.SelectPostPosition("AK을(를) 얻었다"));
    }

    [Fact]
    public void JoystickDragSetsTheMoveAxes()
    {
        LoadPlayer();
        FloatingJoystick joystick = Placeholder.Create("FloatingJoystick").GetComponent<FloatingJoystick>();
        // With a 100-wide background, a 25 px drag gives 0.5, so full deflection is 50 px.
        joystick.background.sizeDelta = new Vector2(100f, 100f);
        joystick.Init();
        PointerEventData finger = new PointerEventData(EventSystem.current);
        // The joystick follows this finger's id only.
        finger.pointerId = 0;
        finger.position = new Vector2(300f, 200f);

        // Before PlayJoystick turns input on, a touch does nothing.
        joystick.OnPointerDown(finger);
        Assert.False(joystick.isPressed);

        joystick.interactable = true;
        joystick.OnPointerDown(finger);
        // A press alone gives zero: the stick centres where the touch lands.
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal"));
        finger.position = new Vector2(325f, 200f);
        joystick.OnDrag(finger);
        Assert.Equal(0.5f, CrossPlatformInputManager.GetAxis("Horizontal"), 3);
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Vertical"), 3);

        finger.position = new Vector2(300f, 0f);
        // A 200 px drag down is clamped to -1.
        joystick.OnDrag(finger);
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal"), 3);
        Assert.Equal(-1f, CrossPlatformInputManager.GetAxis("Vertical"), 3);

        PointerEventData secondFinger = new PointerEventData(EventSystem.current);
        secondFinger.pointerId = 1;
        secondFinger.position = new Vector2(400f, 200f);
        // A second finger's drag and release leave the first finger's axes as they are.
        joystick.OnDrag(secondFinger);
        joystick.OnPointerUp(secondFinger);
        Assert.Equal(-1f, CrossPlatformInputManager.GetAxis("Vertical"), 3);

        joystick.OnPointerUp(finger);
        // Releasing the tracking finger puts both axes back to zero.
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal"));
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Vertical"));
    }

    [Fact]
    public void StageScoreOutlivesTheSceneChange()
    {
        StageScoreManager score = StageScoreManager.Instance;
        score.AddItem("Gold");

        SceneManager.LoadScene("LoadingScene");
        // A scene loaded with LoadScene takes effect on a later frame, so frames are run before
        // checking.
        EngineLoop.RunFrames(2);

        // The same instance, and its count, outlive the scene change.
        Assert.Same(score, StageScoreManager.Instance);
        Assert.Equal(1, StageScoreManager.Instance.GetItemCount("Gold"));
    }

    [Fact]
    public void AnalyticsEventsWaitForInit()
    {
        LoadPlayer();
        Spectrum spectrum = GlobalUi.Instance.spectrum;
        Global.Instance.SetFunnelStep(Global.FunnelStep.FtueStart);
        spectrum.EconomySinkEvent_FreeAndPaidCoin("hub", "refuel", "", 10, 3);
        // Events sent before Init are held, not recorded.
        Assert.DoesNotContain(Analytics.Recorded, record => record.name.StartsWith("nx_"));

        spectrum.Init();

        string[] sent = Analytics.Recorded.Where(record => record.name.StartsWith("nx_"))
            .Select(record => record.name + " " + (record.data.ContainsKey("currency") ? record.data["currency"] + " " + record.data["amount"] : record.data["step"]))
            .ToArray();
        // Of 10 coins, 3 are paid, so 7 are free. The held events go out in the order they were
        // made.
        Assert.Equal(new[] { "nx_funnel nx_ftue_start", "nx_economy_sink blue_coin_free 7", "nx_economy_sink blue_coin_paid 3" }, sent);
    }

    [Fact]
    public void LeaderboardAnswersAfterTheCallerListens()
    {
        RankingInfo answer = null;
        Action<RankingInfo> listener = info => answer = info;
        // BossRushMenuButton asks first and listens after.
        NativeManager.Instance.LoadTopScores("BossRush1", 5);
        NativeManager.ActionRankingListLoaded += listener;
        try
        {
            Assert.True(RunUntil(() => answer != null, 5));
            // In this setup the load reports failure, and the failure is still delivered.
            Assert.False(answer.isSucceed);
        }
        finally
        {
            NativeManager.ActionRankingListLoaded -= listener;
        }
    }
}
