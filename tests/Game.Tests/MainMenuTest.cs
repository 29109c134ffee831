using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Tests that begin in the MainMenu scene behind the licence: the data and the save loaded, the door
// from Title closed (its animation event), then the scene's data callback, OnLoadAll.
public abstract class MainMenuTest : GameTest
{
    // setup: what the save holds before going there.
    protected static void GotoMainMenu(Action setup = null)
    {
        LoadGameData();
        LoadSave();
        setup?.Invoke();
        SceneLoader loader = GlobalUi.Instance.sceneLoader;
        EngineLoop.Step();
        loader.GotoMainMenu(SceneLoader.TransitionType.Door);
        loader.closingPanel.OnFinishClose();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu"));
        EngineLoop.RunFrames(10);
        MainMenuLoadManager.Instance.SendMessage("OnLoadAll");
        EngineLoop.RunFrames(10);
    }
}
