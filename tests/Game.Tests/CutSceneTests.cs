using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CutSceneTests : GameTest
{
    // The scenes loaded during the test, by name.
    readonly List<string> loaded = new List<string>();

    public CutSceneTests()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public override void Dispose()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        base.Dispose();
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        loaded.Add(scene.name);
    }

    [Fact]
    public void NewSavePlaysThePrologueThenAsksForTheWaltzStage()
    {
        // Logo up to the licence refusal, then the loading callback and the logo animation's end.
        SceneManager.LoadScene(Scenes.First);
        EngineLoop.Step();
        UnityEngine.Object.FindObjectOfType<LogoController>().StartGame();
        Assert.True(RunUntil(() => GameData.Instance.isInitialized));
        EngineLoop.Step();
        LogoManager.Instance.Init();
        LogoManager.Instance.GotoNextScene();
        EngineLoop.Step();
        SceneLoader loader = GlobalUi.Instance.sceneLoader;
        loader.fadeOutPanel.OnFinishClose();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "CutScene"));
        EngineLoop.Step();

        // The cut scene's loading callback: a new save gets the prologue's bundle, put first under the canvas.
        CutSceneLoadManager load = CutSceneLoadManager.Instance;
        CutSceneManager manager = CutSceneManager.Instance;
        load.SendMessage("OnDownloadCutScene");
        Assert.True(RunUntil(() => manager.cutSceneGroupTransform != null));
        Assert.Equal("CutScene0", load.cutSceneId);
        Assert.False(load.isCutSceneByMainMenu);
        Assert.Same(load.uiCanvas.transform, manager.cutSceneGroupTransform.parent);
        Assert.Equal(0, manager.cutSceneGroupTransform.GetSiblingIndex());

        // The setup: the first cut shows, the chapter title waits, the prologue's funnel step is recorded.
        GameObject cut = manager.cutSceneGroupTransform.GetChild(0).gameObject;
        Assert.True(cut.activeSelf);
        Assert.False(manager.chapterTitle.gameObject.activeSelf);
        Assert.Equal((int)Global.FunnelStep.CutScene, (int)Global.Instance.funnelStep);

        // The cut's animation end starts its narration (no lines: it waits for a tap at once); the tap after the
        // last cut hides it and shows the prologue's chapter title, whose animation's end asks for the stage.
        UnityEngine.Object.FindObjectOfType<CutScene>().OnFinishCut();
        CutSceneNarration narration = manager.cutSceneNarration;
        Assert.True(narration.gameObject.activeSelf);
        Assert.True(narration.indicator.activeSelf);
        narration.OnNextButton();
        Assert.True(manager.chapterTitle.gameObject.activeSelf);
        Assert.Equal(GameData.Instance.texts["ChapterName_Prologue"], manager.chapterTitle.chapterNameText.text);
        manager.chapterTitle.SendMessage("OnFinishChapterTitle");
        Assert.Equal("Waltz", Global.Instance.stageId);
        Assert.False(Global.Instance.isBossRushMode);
        Assert.True(loader.fadeOutPanel.gameObject.activeSelf);

        loaded.Clear();
        loader.fadeOutPanel.OnFinishClose();
        Assert.True(RunUntil(() => loaded.Contains("GamePlay")));
        Assert.Equal(new[] { "LoadingScene", "GamePlay" }, loaded);
    }

    [Fact]
    public void ThePrologueReplayedFromTheMenuEndsWithoutItsTitleAndGoesBackToMainMenu()
    {
        LoadGameData();
        LoadSave();
        Global.Instance.SetStageNewClearTime("Waltz", 60);
        SceneLoader loader = GlobalUi.Instance.sceneLoader;

        // The cut-scene menu's prologue button, then the fade's end.
        CutSceneLoadManager.targetCutSceneIdByMainMenu = "CutScene0";
        loader.GotoCutScene();
        loader.fadeOutPanel.OnFinishClose();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "CutScene"));
        EngineLoop.Step();
        CutSceneLoadManager load = CutSceneLoadManager.Instance;
        CutSceneManager manager = CutSceneManager.Instance;
        load.SendMessage("OnDownloadCutScene");
        Assert.True(RunUntil(() => manager.cutSceneGroupTransform != null));
        Assert.Equal("CutScene0", load.cutSceneId);
        Assert.True(load.isCutSceneByMainMenu);
        Assert.Equal(string.Empty, CutSceneLoadManager.targetCutSceneIdByMainMenu);

        // Its last cut's tap skips the chapter title and closes the door to MainMenu.
        UnityEngine.Object.FindObjectOfType<CutScene>().OnFinishCut();
        manager.cutSceneNarration.OnNextButton();
        Assert.False(manager.chapterTitle.gameObject.activeSelf);
        loaded.Clear();
        loader.closingPanel.OnFinishClose();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu"));
        Assert.Equal(new[] { "LoadingScene", "MainMenu" }, loaded);
    }

    [Fact]
    public void AClearedChaptersCutSceneIsPlayedOnceOnTheWayToMainMenu()
    {
        LoadGameData();
        LoadSave();
        string chapterId = Global.Instance.chapterId;
        ChapterInfo chapter = GameData.Instance.m_dicChapter[chapterId];
        foreach (string stageId in chapter.stage)
        {
            Global.Instance.AddStageClearScore(stageId, 0, 0);
        }
        SceneLoader loader = GlobalUi.Instance.sceneLoader;

        // On the way to MainMenu the cleared chapter's cut scene comes first.
        loader.GotoMainMenu(SceneLoader.TransitionType.Door);
        loader.fadeOutPanel.OnFinishClose();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "CutScene"));
        EngineLoop.Step();
        CutSceneLoadManager load = CutSceneLoadManager.Instance;
        CutSceneManager manager = CutSceneManager.Instance;
        load.SendMessage("OnDownloadCutScene");
        Assert.True(RunUntil(() => manager.cutSceneGroupTransform != null));
        Assert.Equal(chapterId, load.chapterId);
        Assert.Equal(chapter.cutSceneId, load.cutSceneId);
        Assert.False(load.isCutSceneByMainMenu);

        // Its last cut's tap shows the title of the chapter it leads to; the title's end marks it played and saves
        // that; then the door to MainMenu, which it no longer stops.
        UnityEngine.Object.FindObjectOfType<CutScene>().OnFinishCut();
        manager.cutSceneNarration.OnNextButton();
        ChapterInfo next = GameData.Instance.m_dicChapter[chapter.textIdHelpChapterInfoUseKey];
        Assert.Equal(GameData.Instance.texts[next.name], manager.chapterTitle.chapterNameText.text);
        manager.chapterTitle.SendMessage("OnFinishChapterTitle");
        Assert.True(Global.Instance.IsPlayedCutScene(chapterId));
        loaded.Clear();
        loader.closingPanel.OnFinishClose();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu"));
        Assert.Equal(new[] { "LoadingScene", "MainMenu" }, loaded);
        Restart();
        LoadGameData();
        LoadSave();
        Assert.True(Global.Instance.IsPlayedCutScene(chapterId));
    }

    // The staff roll scene after its data callback (behind the licence refusal).
    StaffRollManager LoadStaffRoll()
    {
        LoadGameData();
        LoadSave();
        GlobalUi.Instance.sceneLoader.GotoStaffRoll();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "StaffRoll"));
        EngineLoop.Step();
        StaffRollLoadManager.Instance.SendMessage("OnLoadAll");
        return StaffRollManager.Instance;
    }

    // The fade's end loads Title.
    void AssertGoesToTitle()
    {
        SceneLoader loader = GlobalUi.Instance.sceneLoader;
        loaded.Clear();
        loader.fadeOutPanel.OnFinishClose();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Title"));
        Assert.Equal(new[] { "LoadingScene", "Title" }, loaded);
    }

    [Fact]
    public void StaffRollShowsItsPagesAfterTheElevatorThenGoesBackToTitle()
    {
        StaffRollManager manager = LoadStaffRoll();

        // The setup: the player rides the elevator at its parent's place, the fade-in shows, the music is fetched.
        Transform player = manager.playerObject.transform;
        Assert.Equal(player.parent.position, player.position);
        Assert.True(manager.staffRollStartFadeIn.activeSelf);
        Assert.True(RunUntil(() => SoundManager.Instance.isMusicPlaying));

        // The first page after the elevator's 4 s; its animation's end hides it, and the last page's end goes to
        // Title 2.5 s later.
        Transform pages = manager.staffRollController.transform;
        EngineLoop.RunFrames(4 * 60 - 10);
        Assert.Equal(0, pages.childCount);
        Assert.True(RunUntil(() => pages.childCount > 0, 20));
        Transform page = pages.GetChild(0);
        Assert.True(page.gameObject.activeSelf);
        manager.staffRollController.FinishPageAnimation();
        Assert.False(page.gameObject.activeSelf);
        Assert.True(RunUntil(() => !manager.skipButton.activeSelf, 70));
        EngineLoop.RunFrames(95);
        AssertGoesToTitle();
    }

    [Fact]
    public void SkippingTheStaffRollFadesToTitle()
    {
        StaffRollManager manager = LoadStaffRoll();

        // The skip button: a fade, then Title after 0.4 s.
        manager.Skip();
        Assert.True(manager.staffRollFinishFadeOut.activeSelf);
        EngineLoop.RunFrames(30);
        AssertGoesToTitle();
    }
}
