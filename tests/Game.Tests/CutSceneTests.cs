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

        // The slides need the real prefab (its children); the placeholder has none, so the path goes on from the
        // last slide's narration tap: the prologue's chapter title, then its animation's end.
        manager.GoNextCutScene();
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
    public void StaffRollsEndGoesBackToTitle()
    {
        LoadGameData();
        LoadSave();
        SceneLoader loader = GlobalUi.Instance.sceneLoader;
        loader.GotoStaffRoll();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "StaffRoll"));
        EngineLoop.Step();

        // The roll's end (its skip button's event too): a fade, then Title after 0.4 s.
        StaffRollManager manager = StaffRollManager.Instance;
        manager.OnFinish();
        Assert.True(manager.staffRollFinishFadeOut.activeSelf);
        EngineLoop.RunFrames(30);

        loaded.Clear();
        loader.fadeOutPanel.OnFinishClose();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Title"));
        Assert.Equal(new[] { "LoadingScene", "Title" }, loaded);
    }
}
