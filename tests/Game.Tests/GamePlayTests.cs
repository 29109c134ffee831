using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Entering a stage as the stage door does: the GamePlay scene loads behind the fade, waits for the data callback that the
// licence refusal holds back, and loads the enemy, player, elevator and map; exceptions the game's code throws are kept.
public abstract class GamePlayTest : GameTest
{
    protected readonly List<string> exceptions = new List<string>();

    protected GamePlayTest()
    {
        Application.logMessageReceived += KeepException;
    }

    public override void Dispose()
    {
        Application.logMessageReceived -= KeepException;
        base.Dispose();
    }

    // The device stand-in's Android security checks throw and are caught by the game: expected.
    void KeepException(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception && !stackTrace.Contains("AndroidSecurity"))
        {
            exceptions.Add(condition + "\n" + stackTrace);
        }
    }

    // setup: what the save holds before entering (equipped weapons, cleared stages).
    protected static void EnterStage(string stageId, Action setup = null)
    {
        LoadGameData();
        LoadSave();
        setup?.Invoke();
        SceneLoader loader = GlobalUi.Instance.sceneLoader;
        EngineLoop.Step();
        loader.GotoGamePlay(SceneLoader.TransitionType.FadeInOut, stageId, false);
        loader.fadeOutPanel.OnFinishClose();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "GamePlay"));
        EngineLoop.RunFrames(30);
        // The data callback behind the licence refusal.
        StageLoadManager.Instance.SendMessage("OnResetUiText");
        Assert.True(RunUntil(() => StageManager.Instance.playerObject != null && CameraManager.Instance.targetTransform != null));
    }
}

public class GamePlayTests : GamePlayTest
{
    [Fact]
    public void StageWaltzLoadsItsEnemyPlayerElevatorAndMapAndStarts()
    {
        EnterStage("Waltz");
        EngineLoop.RunFrames(60);

        StageManager stage = StageManager.Instance;
        Assert.IsType<Waltz>(stage.enemy);
        Assert.Same(stage.enemyObject.transform.parent.GetChild(0), stage.enemyObject.transform);
        Player player = stage.playerObject.GetComponent<Player>();
        Assert.NotNull(player.transform.parent);
        Assert.NotNull(stage.mapObject);
        Assert.NotNull(stage.elevatorController);
        Assert.Equal(StageManager.StageTheme.Normal, stage.stageTheme);
        Assert.NotNull(WeaponManager.Instance.primaryWeaponControllerObject);
        // StageManager.Init set up the camera, the HP bar and the player; the tutorial stage's start walks the player in.
        Assert.Same(player.transform, CameraManager.Instance.targetTransform);
        Assert.Equal(stage.enemy.currentHp, stage.enemy.hp);
        Assert.NotEqual(stage.playerEntryPosition, player.transform.position);
        Assert.Equal(StageManager.GameState.Loading, stage.gameState);
        Assert.Empty(exceptions);
    }
}
