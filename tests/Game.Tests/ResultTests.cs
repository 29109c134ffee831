using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The GameResult scene after a won stage.
public class ResultTests : GameTest
{
    // The loading steps up to the licence refusal, and GlobalUi, which holds the SceneLoader.
    static SceneLoader Begin()
    {
        LoadGameData();
        LoadSave();
        SceneLoader loader = GlobalUi.Instance.sceneLoader;
        EngineLoop.Step();
        return loader;
    }

    // The scenes loaded on the way to the target scene.
    static List<string> LoadScenes(Action go, string target)
    {
        List<string> loaded = new List<string>();
        Action<Scene, LoadSceneMode> onLoaded = (scene, mode) => loaded.Add(scene.name);
        SceneManager.sceneLoaded += onLoaded;
        try
        {
            go();
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == target));
            EngineLoop.Step();
        }
        finally
        {
            SceneManager.sceneLoaded -= onLoaded;
        }
        return loaded;
    }

    [Fact]
    public void AWonStageGoesStraightToTheResultWhichPaysAndSavesTheFirstClear()
    {
        SceneLoader loader = Begin();
        int gold = (int)Global.Instance.totalGold;
        StageInfo stage = GameData.Instance.m_dicStage["Waltz"];
        // Entering the stage, then what StageManager records on a win: a new score, the stage's exp, the last hit.
        loader.GotoGamePlay(SceneLoader.TransitionType.Door, "Waltz", false);
        StageScoreManager.Instance.Init(false, 0);
        StageScoreManager.Instance.AddExp(stage.exp + stage.primaryItemBonusExp);
        MissionManager.Instance.EndStage(new HitInfo(1));

        Assert.Equal(new[] { "GameResult" }, LoadScenes(loader.GotoGameResult, "GameResult"));
        // The data callback, behind the licence refusal.
        GameResultLoadManager.Instance.SendMessage("OnLoadAll");

        // The setup: the player rides the elevator at its parent's place, a box per mission of the stage (the first
        // clear clears the stage mission, newly), the spare boxes hidden, the first clear paid with the mission bonus.
        GameResultManager manager = GameResultManager.Instance;
        Assert.Equal(manager.playerObject.transform.parent.position, manager.playerObject.transform.position);
        MissionInfoBox[] boxes = manager.missionInfoBoxArray;
        Assert.True(boxes[0].checkImage.enabled);
        Assert.Equal(Utils.GetMissionDescription(GameData.Instance.m_dicMission[stage.missionId[0]], true), boxes[0].missionText.text);
        MissionInfo combo = GameData.Instance.m_dicMission[stage.missionId[1]];
        Assert.False(boxes[1].checkImage.enabled);
        Assert.Equal(string.Format(GameData.Instance.texts[combo.detailTextId], combo.improvementValue), boxes[1].missionText.text);
        for (int i = stage.missionId.Length; i < boxes.Length; i++)
        {
            Assert.False(boxes[i].gameObject.activeSelf);
        }
        Assert.Equal(stage.missionId.Length, manager.medalGroupTransform.childCount);
        Assert.Equal(stage.clearGold.ToString("#,##0"), manager.firstKillText.text);
        int paid = stage.clearGold + stage.coin + GameData.Instance.m_etcInfo.missionGoldBonus;
        Assert.Equal(gold + paid, (int)Global.Instance.totalGold);
        Restart();
        LoadGameData();
        LoadSave();
        Assert.Equal(1, Global.Instance.GetStageTotalClearCount("Waltz"));
        Assert.True(Global.Instance.ContainStageClearMissionList("Waltz", stage.missionId[0]));
        Assert.Equal(gold + paid, (int)Global.Instance.totalGold);
    }
}
