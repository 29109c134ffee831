using System;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    // The program's start: the first scene, its Awake and Start run.
    static void StartLogo()
    {
        SceneManager.LoadScene(Scenes.First);
        // One step runs the scene's Awake and Start.
        EngineLoop.Step();
    }

    // The start up to the licence refusal (the logo animation's event): the data and the save are loaded.
    static void LoadUpToTheLicence()
    {
        StartLogo();
        // StartGame is called by hand in place of the logo animation's event.
        UnityEngine.Object.FindObjectOfType<LogoController>().StartGame();
        Assert.True(RunUntil(() => GameData.Instance.isInitialized));
        // One more frame, so the save loads after the game data is ready.
        EngineLoop.Step();
    }

    [Fact]
    public void LogoLoadsTheDataAndTheSaveThenStopsAtTheLicenceRefusal()
    {
        LoadUpToTheLicence();
        // Sixty frames on, the start still has not gone past the refusal.
        EngineLoop.RunFrames(60);

        Assert.True(ObscuredPrefs.HasKey("Difficulties"));
        Assert.Equal((int)AN_LicenseStatusCode.NOT_LICENSED, (int)Global.Instance.appLicensingState);
        // LogoManager.Init, the loading callback, never ran.
        Assert.Equal((int)Global.FunnelStep.None, (int)Global.Instance.funnelStep);
        Assert.Equal("Logo", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ClosingPanelsEventLoadsTitleThroughTheLoadingScene()
    {
        LoadUpToTheLicence();
        GlobalUi ui = GlobalUi.Instance;
        SceneLoader loader = ui.sceneLoader;
        EngineLoop.Step();
        List<string> loaded = new List<string>();
        Action<Scene, LoadSceneMode> onLoaded = (scene, mode) => loaded.Add(scene.name);
        SceneManager.sceneLoaded += onLoaded;
        try
        {
            loader.GotoTitle();
            // GotoTitle only starts the fade out; the scene stays until the close event.
            EngineLoop.RunFrames(30);
            Assert.Equal("Logo", SceneManager.GetActiveScene().name);
            Assert.True(loader.fadeOutPanel.gameObject.activeSelf);

            // The closing animation's event.
            loader.fadeOutPanel.OnFinishClose();
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Title"));
            EngineLoop.Step();
        }
        finally
        {
            SceneManager.sceneLoaded -= onLoaded;
        }

        // The loading scene comes between Logo and Title.
        Assert.Equal(new[] { "LoadingScene", "Title" }, loaded);
        // GlobalUi is kept through both scene changes.
        Assert.True(ui != null && GlobalUi.Instance == ui);
        Assert.Equal("Logo", loader.prevSceneName);
        Assert.Equal("Title", loader.currentSceneName);
        Assert.True(loader.fadeInPanel.gameObject.activeSelf);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<TitleManager>());
    }

    [Fact]
    public void ConsentIsAskedInListedCountriesAndKeptOnceBothTermsAreTicked()
    {
        LoadUpToTheLicence();
        LogoManager logo = LogoManager.Instance;
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
            // Cached culture data is cleared so the new culture is read.
            CultureInfo.CurrentCulture.ClearCachedData();
            // The logo animation's end.
            logo.GotoNextScene();
            EngineLoop.Step();
            Assert.True(logo.userAgreementsGroup.activeSelf);
            Assert.False(logo.logoControllerObject.activeSelf);

            logo.termsToggle.isOn = true;
            // With only one term ticked, a popup asks for both and nothing is kept.
            logo.OnAgreementClick();
            EngineLoop.RunFrames(10);
            Assert.Equal(GameData.Instance.texts["UserAgreements_CheckAgreePopup"], GlobalUi.Instance.globalPopup.systemPopupPanel.descriptionText.text);
            Assert.False(Global.Instance.userAgreements);

            logo.privacyToogle.isOn = true;
            logo.OnAgreementClick();
            // A new save goes on to the prologue's cut scene.
            GlobalUi.Instance.sceneLoader.fadeOutPanel.OnFinishClose();
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "CutScene"));
        }
        finally
        {
            // The culture is put back so later tests are unaffected.
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentCulture.ClearCachedData();
        }

        Restart();
        LoadUpToTheLicence();
        // After a restart the consent is read back from the save.
        Assert.True(Global.Instance.userAgreements);
    }
}
