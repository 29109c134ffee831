using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// Entering a stage as the stage door does: the GamePlay scene loads behind the fade, waits for the data callback that the
// licence refusal holds back, and loads the enemy, player, elevator and map.
public abstract class GamePlayTest : GameTest
{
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

    protected static Player player
    {
        get { return StageManager.Instance.playerObject.GetComponent<Player>(); }
    }

    // Stage Ulrich (a boss stage) up to its fight, with the new save's weapons (Dynamite and Bazooka): the player walks in,
    // and the boss's intro and provoke animations end (their animation events).
    protected static Ulrich EnterUlrichFight()
    {
        EnterStage("Ulrich");
        StageManager stage = StageManager.Instance;
        Assert.True(RunUntil(() => (player.transform.position - stage.playerPlayPosition).magnitude < 0.1f));
        EndDialogue();
        Ulrich ulrich = (Ulrich)stage.enemy;
        ulrich.OnFinishIntro2();
        Assert.True(RunUntil(() => stage.gameState == StageManager.GameState.Playing));
        ulrich.OnFinishProvoke();
        return ulrich;
    }

    // A dialogue of one line, as the screen's touch and the communication panel's animation events end it.
    protected static void EndDialogue()
    {
        DialogueController dialogue = StageManager.Instance.dialogueController;
        Assert.True(RunUntil(() => dialogue.communicationPanel.gameObject.activeInHierarchy, 20 * 60));
        dialogue.communicationPanel.OnFinishOpen();
        dialogue.NextDialogue();
        dialogue.communicationPanel.OnFinishClose();
    }

    // A finger on the joystick pushed one way for a while, then let go.
    protected static void Walk(Vector2 direction, float seconds)
    {
        FloatingJoystick joystick = StageManager.Instance.floatingJoystick;
        Vector2 touch = new Vector2(300f, 300f);
        joystick.OnPointerDown(new PointerEventData(null) { position = touch });
        joystick.OnDrag(new PointerEventData(null) { position = touch + direction * 50f });
        EngineLoop.RunFrames(Mathf.RoundToInt(seconds * 60f));
        joystick.OnPointerUp(new PointerEventData(null) { position = touch });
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
