using System;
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
        Assert.True(RunUntil(() => popup.gameObject.activeSelf, 10), popup.name + " did not open");
        return popup;
    }

    // The closing door's animation event, then the frames to the next scene.
    static void ThroughTheDoor(SceneLoader loader, string scene)
    {
        Assert.True(loader.closingPanel.gameObject.activeSelf);
        loader.closingPanel.OnFinishClose();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == scene));
        EngineLoop.Step();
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
        Assert.Equal("10m", enter.totalRunValueText.text);

        enter.confirmButton.onClick.Invoke();
        ThroughTheDoor(GlobalUi.Instance.sceneLoader, "GamePlay");
        Assert.Equal("Waltz", Global.Instance.stageId);
        Assert.False(Global.Instance.isGameMode);
    }

    [Fact]
    public void ALockedStageIsRefusedWithItsMessage()
    {
        GotoMainMenu();
        MainMenuManager.Instance.StageSelected("Ulrich");

        NormalPopupPanel refusal = Shown(Popups.upperNormalPopupPanel);
        Assert.Equal(GameData.Instance.texts["Popup_BlockEnterStage"], refusal.descriptionText.text);
        EngineLoop.RunFrames(10);
        Assert.False(Popups.stageEnterPopupPanel.gameObject.activeSelf);
    }
}
