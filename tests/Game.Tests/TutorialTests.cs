using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The tutorial, stage Waltz: its steps go on from the ends of its dialogues, from the trigger volumes that the player
// walks into (each calls TutorialManager by a handler's name), from the player's weapons and the animations' events.
public class TutorialTests : GamePlayTest
{
    // The walk-in and the first dialogue, then (half a second later) the hand choice popup: a hand's button, the
    // popup's closing animation's end.
    static void StartTutorial(int hand)
    {
        EnterStage("Waltz");
        EndDialogue();
        EngineLoop.RunFrames(40);
        TutorialHandSelectPopup popup = StagePopupManager.Instance.tutorialHansSelectPanel;
        Assert.True(popup.gameObject.activeSelf);
        popup.OnHandSelected(hand);
        popup.OnDeactive();
    }

    // A trigger volume of the stage, walked into.
    static void WalkInto(string handler)
    {
        TutorialManager.Instance.OnTutoralTriggerEnterEvent(handler);
        EngineLoop.Step();
    }

    static Waltz boss
    {
        get { return (Waltz)StageManager.Instance.enemy; }
    }

    // The bomb planted by the weapon button at the target, half a step ahead (the placeholders stand on one spot, and
    // the boss beyond the tree: the target is put there), then the planting animation's end.
    static void PlantBombAt(Transform target)
    {
        target.position = player.transform.position + new Vector3(0f, 0.5f, 0f);
        player.StartPrimaryWeaponByButton();
        player.OnFinishAttack();
    }

    // Up to the first checkpoint: the weapon's dialogue, the bomb zone with its attack lesson (a popup half a second
    // later: its confirm and closing animation's end), the bomb on the tree, the dialogues after planting and after the
    // tree's fall (its destroy animation's end).
    static void BlowUpTheTree()
    {
        WalkInto("OnGivePrimaryWeaponDialogue");
        EndDialogue();
        Assert.True(boss.plantBombIndicator.activeSelf);
        boss.transform.position = player.transform.position + new Vector3(0f, 6f, 0f);
        WalkInto("OnEnterBombZone");
        EngineLoop.RunFrames(40);
        TutorialMoviePanel lesson = StagePopupManager.Instance.tutorialMoviePanel;
        Assert.Equal(GameData.Instance.texts["Popup_Tutorial_AttackTitle"], lesson.titleText.text);
        lesson.OnConfirmEvent();
        lesson.OnDeactive();
        PlantBombAt(boss.treeObstacle.transform);
        EndDialogue();
        Walk(new Vector2(0f, -1f), 2f);
        Assert.True(RunUntil(() => boss.treeObstacle.currentHp <= 0, 4 * 60));
        boss.treeObstacle.OnFinishDie();
        EndDialogue();
    }

    [Fact]
    public void TheTutorialsStepsLeadFromTheHandChoiceToTheBossTheKeyTheDoorAndTheStaffRoll()
    {
        // The left hand: saved, and the joystick's buttons placed for it.
        StartTutorial(0);
        Assert.True(Global.Instance.isLeftControl);
        Assert.Equal(MetaData.rightJoystickButtonPosition.x, PlayerPrefs.GetFloat("JoystickButtonX"));
        StageManager stage = StageManager.Instance;
        Assert.True(stage.floatingJoystick.interactable);

        // The attack lesson's demo is mirrored for the left hand.
        BlowUpTheTree();
        Assert.Equal(180f, StagePopupManager.Instance.tutorialMoviePanel.primaryWeaponIconTransform.localEulerAngles.y);

        // The boss appears and throws its drums from both sides, between four dialogues; the last gives the secondary
        // weapon, whose first use leads to the stage's own start dialogue and the real fight.
        WalkInto("OnEnemyAppearedDialogue");
        for (int i = 0; i < 4; i++)
        {
            EndDialogue();
        }
        Assert.True(boss.invincible);
        player.StartSecondaryWeaponByButton();
        EndDialogue();
        Assert.True(RunUntil(() => stage.gameState == StageManager.GameState.Playing, 10 * 60));
        Assert.False(boss.invincible);

        // The boss blown up: it turns to stone with the key beside it, the stage's clear is saved; after the clear
        // dialogue the key is the player's to pick up, and with it the player walks to the gate, which opens.
        PlantBombAt(boss.transform);
        Walk(new Vector2(0f, -1f), 2f);
        Assert.True(RunUntil(() => boss.doorKey.gameObject.activeSelf, 14 * 60));
        Assert.Equal(1, Global.Instance.GetStageTotalClearCount("Waltz"));
        Assert.False(boss.doorKey.canObtain);
        EndDialogue();
        Assert.True(boss.doorKey.canObtain);
        boss.doorKey.transform.position = player.transform.position;
        Assert.True(RunUntil(() => !boss.doorKey.gameObject.activeSelf, 2 * 60));
        Assert.True(RunUntil(() => boss.gateDoorAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == MetaData.hashDoOn, 2 * 60));

        // The gate's opening animation ends: the player walks in, and the staff roll follows.
        boss.gateDoorAnimator.GetComponent<GateDoor>().OnFinishOpen();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "StaffRoll", 4 * 60));
        Restart();
        LoadGameData();
        LoadSave();
        Assert.True(Global.Instance.IsPlayedPrologue());
        Assert.True(Global.Instance.isLeftControl);
    }

    [Fact]
    public void ADeathInTheTutorialOffersARetryFromItsLastCheckpoint()
    {
        // The popup picks among Waltz's fail messages after the first for any death but a suicide, which nothing marks.
        StartTutorial(1);
        StageInfo waltz = GameData.Instance.m_dicStage["Waltz"];
        Assert.False(Global.Instance.isLeftControl);
        Assert.Equal(-MetaData.rightJoystickButtonPosition.x, PlayerPrefs.GetFloat("JoystickButtonX"));
        BlowUpTheTree();

        // A bomb at the player's feet: the fail popup, its buttons after 1.7 s.
        player.StartPrimaryWeaponByButton();
        player.OnFinishAttack();
        TutorialFailPopup fail = StageManager.Instance.tutorialFailPopup;
        Assert.True(RunUntil(() => fail.gameObject.activeSelf, 4 * 60));
        Assert.Equal(GameData.Instance.texts[waltz.failMessage[1]], fail.yuiComunicateText.text);
        Assert.True(RunUntil(() => fail.canvasGroup.activeSelf, 2 * 60));

        // The retry: the stage starts over at the checkpoint past the tree, which stays down.
        fail.OnRetry();
        Assert.False(fail.gameObject.activeSelf);
        Assert.Equal(boss.checkPointBeforeEnemyTransform.position, player.transform.position);
        Assert.Equal((int)player.hp, (int)player.currentHp);
        Assert.False(boss.treeObstacle.removableColliderObject.activeSelf);
        Assert.True(StageManager.Instance.floatingJoystick.interactable);
        WalkInto("OnEnemyAppearedDialogue");
        EndDialogue();
        Assert.True(boss.invincible);
    }
}
