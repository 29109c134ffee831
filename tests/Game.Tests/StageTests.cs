using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Entering the GamePlay scene: it loads behind the fade and waits for its data callback (GamePlayTests go on from there).
public class StageTests : GameTest
{
    [Fact]
    public void TheFadeCarriesTheStageIntoTheGamePlaySceneWhichWaitsForItsData()
    {
        LoadGameData();
        LoadSave();
        SceneLoader loader = GlobalUi.Instance.sceneLoader;
        EngineLoop.Step();
        List<string> loaded = new List<string>();
        Action<Scene, LoadSceneMode> onLoaded = (scene, mode) => loaded.Add(scene.name);
        SceneManager.sceneLoaded += onLoaded;
        try
        {
            // As the prologue's end enters the tutorial stage (CutSceneManager.GotoMainMenu).
            loader.GotoGamePlay(SceneLoader.TransitionType.FadeInOut, "Waltz", false);
            EngineLoop.RunFrames(10);
            Assert.Empty(loaded);

            // The fade's animation event.
            loader.fadeOutPanel.OnFinishClose();
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "GamePlay"));
            EngineLoop.RunFrames(60);
        }
        finally
        {
            SceneManager.sceneLoaded -= onLoaded;
        }

        Assert.Equal(new[] { "LoadingScene", "GamePlay" }, loaded);
        Assert.Equal("GamePlay", loader.currentSceneName);
        Assert.Equal("Waltz", Global.Instance.stageId);
        Assert.True(Global.Instance.isTutorial);
        Assert.False(Global.Instance.isBossRushMode);
        // The loading sequence stops at the licence refusal: the stage waits for its data callback, with no player.
        Assert.Equal(StageManager.GameState.Loading, StageManager.Instance.gameState);
        Assert.Null(StageManager.Instance.playerObject);
    }
}
