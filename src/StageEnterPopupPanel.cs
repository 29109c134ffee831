/*
 * Fills in a stage entry popup from one stage id and, on confirm, either starts that stage or asks
 * the player to buy fuel. Init must run first. It stores the id and works out whether the stage is
 * locked, open but never cleared, or cleared. It then calls the two fill methods, and both of them
 * read that state. Every method looks up the stage record in GameData by id, so the id must exist
 * as a key. The helmet handlers and the confirm handler reuse the stored id, and the fuel purchase
 * path calls back into the confirm handler to retry.
 */
using UnityEngine;
using System.Text;

// Main Menu -> StageEnterPopupPanel
public class StageEnterPopupPanel : BasePopup
{
    public UnityEngine.UI.Text floorText;

    public UnityEngine.UI.Text subTitleNameText;
    public UnityEngine.UI.Text titleNameText;
    public UnityEngine.UI.Image stageImage;
    public UnityEngine.UI.Image helmetImage;
    public ImageSizeLimiter helmetSizeLimiter;

    public UnityEngine.UI.Text firstKillGoldText;
    public AutoPositionByTextWidth fistKillGoldPosition;  //퍼스트킬 골드 옆에 체크마크 가 들어가다보니 두개를 적당히 띄우기 위해 추가된것.

    public UnityEngine.UI.Text clearTimeTitleText;
    public UnityEngine.UI.Text clearTimeValueText;
    public UnityEngine.UI.Text totalRunTitleText;
    public UnityEngine.UI.Text totalRunValueText;
    public UnityEngine.UI.Text totalUseBombTitleText;
    public UnityEngine.UI.Text totalUseBombValueText;
    public UnityEngine.UI.Text missionTitleText;
    public UnityEngine.UI.Text missionValueText;
    public MissionInfoBox[] missionInfoBoxArray;
    public UnityEngine.UI.Text fuelCostText;

    public UnityEngine.UI.Button enterButton;

    public GameObject helmetCheckObject;
    public UnityEngine.UI.Button helmetInfoButton;

    //스탠스 퍼스트 격파 했시 노출....!
    public UnityEngine.UI.Image firstKillCheckMark;

    /// <summary>
    /// Lock state chosen once in Init. The fill methods use it to decide how much of the stage's
    /// history is shown and how many mission descriptions are revealed.
    /// </summary>
    public enum StageEnterType
    {
        CantEnter,
        NoClear,
        Clear
    }
    StageEnterType stageEnterType;
    /// <summary>
    /// Key into the stage table. It comes from the first Init value and is reused later by the
    /// confirm and helmet handlers, so those handlers only work after Init.
    /// </summary>
    string stageId;
    /// <summary>
    /// The stage id after Utils.RemoveStageVersionString; in this class it is used only as the
    /// sprite name for the stage title bar.
    /// </summary>
    string stageIdNoVersion;

    /// <summary>
    /// Fuel-charge callback. When the coin purchase reports success it re-runs the confirm handler,
    /// which checks the fuel again before entering the stage.
    /// </summary>
    void ChargeFuelByPlatinumCoinPopup()
    {
        bool sucess = SceneSingleton<MainMenuManager>.Instance.ChargeFuelByPlatinumCoin();
        if (sucess)
            OnConfirmEvent();
    }

    /// <summary>
    /// Opens the helmet popup for the stage's reward item; a stage with a null or empty reward item
    /// id does nothing.
    /// </summary>
    public void OnShowHelmetInfo()
    {
        var stageInfo = GameData.Instance.m_dicStage[stageId];
        if (string.IsNullOrEmpty(stageInfo.rewardItemId))
            return;

        SceneSingleton<MainMenuPopupManager>.Instance.ShowHelmetChangePopup(stageInfo.rewardItemId, null);
    }

    /// <summary>
    /// Compares the stage energy cost with the current fuel truncated to int, so 4.9 fuel counts as
    /// 4 and a cost of 5 opens the charge popup. When fuel is enough, the id is mapped to its start
    /// stage before the game scene loads. The base confirm runs only on that branch, so it is not
    /// run while fuel is short.
    /// </summary>
    public override void OnConfirmEvent()
    {
        int needFuel = GameData.Instance.m_dicStage[stageId].energyCost;
        if (needFuel > (int)Global.Instance.GetFuel())
        {
            // The coin-charge method is passed as the confirm callback, and this same handler is
            // passed again as the last argument.
            SceneSingleton<MainMenuPopupManager>.Instance.ShowChargeFuelPopup(true, ChargeFuelByPlatinumCoinPopup, null,
            OnConfirmEvent);
        }

        else
        {
            string gotoStageId = GameData.Instance.FindStartStageId(stageId);
            GlobalUi.Instance.sceneLoader.GotoGamePlay(SceneLoader.TransitionType.Door, gotoStageId, false);
            base.OnConfirmEvent();
        }
    }

    /// <summary>
    /// Writes the first-kill gold in every state. For a cleared stage it also writes the clear
    /// time, run count and bomb count. For any other state each title gets the question text
    /// appended and each value field is blanked.
    /// </summary>
    void SetStageInfoString(string stageId)
    {
        var stageInfo = GameData.Instance.m_dicStage[stageId];
        var baseTextDict = GameData.Instance.texts;

        string normalString = " : ";

        // The #,##0 format groups thousands, so 12500 shows as 12,500 under a comma-grouping
        // culture. The position helper is reset after the text changes so the layout follows the
        // new width.
        firstKillGoldText.text = stageInfo.clearGold.ToString("#,##0");
        fistKillGoldPosition.ResetPositionNow();

        if (stageEnterType == StageEnterType.Clear)
        {
            firstKillCheckMark.gameObject.SetActive(true);
            // The check mark is first moved onto the gold text. It is then shifted right by the
            // text's preferred width plus 13 units so it sits just past the number. For example, a
            // width of 80 adds 93 to the x position.
            firstKillCheckMark.transform.position = firstKillGoldText.transform.position;
            var p = firstKillCheckMark.rectTransform.anchoredPosition;
            firstKillCheckMark.rectTransform.anchoredPosition = new Vector2(p.x + (firstKillGoldText.preferredWidth + 13f), firstKillCheckMark.rectTransform.anchoredPosition.y);


            clearTimeTitleText.text = baseTextDict["GameResult_ClearTime"] + normalString;
            StringBuilder sb = new StringBuilder();
            sb.Append(Utils.TimeToStringMMSS(Global.Instance.GetStageClearTime(stageId)));
            // new Mark.
            if (NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.ClearTime, stageId))
            {
                // The new tag goes inside a rich-text color span after two spaces. It is then
                // cleared through RemoveClearTime, so it appears only on the first cleared-state
                // opening after it was set.
                sb.Append("<color=#FF0099>");
                sb.Append("  ");
                sb.Append(GameData.Instance.texts["NewMark"]);
                sb.Append("</color>");

                NewMarkManager.Instance.RemoveClearTime(stageId);
            }
            clearTimeValueText.text = sb.ToString();
            // Each value field has its own position helper, reset right after its text is set so
            // the field lines up with the new text width.
            clearTimeValueText.GetComponent<AutoPositionByTextWidth>().ResetPositionNow();

            totalRunTitleText.text = baseTextDict["MainUI_TotalRun"] + normalString;
            totalRunValueText.text = Global.Instance.GetStageTotalRunString(stageId);
            totalRunValueText.GetComponent<AutoPositionByTextWidth>().ResetPositionNow();

            totalUseBombTitleText.text = baseTextDict["MainUI_TotalUseBomb"] + normalString;
            totalUseBombValueText.text = Global.Instance.GetStageTotalBombString(stageId);
            totalUseBombValueText.GetComponent<AutoPositionByTextWidth>().ResetPositionNow();
        }
        else
        {
            //퍼스트 스탠스 격파 표시 추가.
            firstKillCheckMark.gameObject.SetActive(false);
            clearTimeTitleText.text = baseTextDict["GameResult_ClearTime"] + normalString + baseTextDict["MainUI_Question"];
            clearTimeValueText.text = string.Empty;
            totalRunTitleText.text = baseTextDict["MainUI_TotalRun"] + normalString + baseTextDict["MainUI_Question"];
            totalRunValueText.text = string.Empty;
            totalUseBombTitleText.text = baseTextDict["MainUI_TotalUseBomb"] + normalString + baseTextDict["MainUI_Question"];
            totalUseBombValueText.text = string.Empty;
        }
    }

    /// <summary>
    /// Builds the same mission boxes and percentage as SetMissionInfoString further down; Init
    /// calls that method instead of this one.
    /// </summary>
    void SetMissionInfoStringLegacy(string stageId)
    {
        var stageInfo = GameData.Instance.m_dicStage[stageId];
        var baseTextDict = GameData.Instance.texts;
        var missionInfoMap = GameData.Instance.m_dicMission;

        var missionList = stageInfo.missionId;
        int clearMissionCount = 0;
        int i;
        int missionListCount = Mathf.Min(missionInfoBoxArray.Length, missionList.Length);
        for (i = 0; i < missionListCount; i++)
        {
            if ((stageEnterType == StageEnterType.NoClear && i > 0) || stageEnterType == StageEnterType.CantEnter)
            {
                missionInfoBoxArray[i].SetInfo(false, GameData.Instance.texts["MainUI_Question"]);
                continue;
            }

            string missionId = missionList[i];
            var missionInfo = GameData.Instance.m_dicMission[missionId];
            if (Global.Instance.ContainStageClearMissionList(stageId, missionId) == true)
            {
                clearMissionCount++;
                missionInfoBoxArray[i].SetInfo(true, Utils.GetMissionDescription(missionInfo, true));

            }
            else
            {
                missionInfoBoxArray[i].SetInfo(false, Utils.GetMissionDescription(missionInfo, false));
            }
        }

        for (; i < missionInfoBoxArray.Length; i++)
        {
            missionInfoBoxArray[i].Deactive();
        }


        missionTitleText.text = GameData.Instance.texts["MainUI_MissionPercent"];
        if (missionList.Length == 0)
        {
            missionValueText.text = "0";
        }
        else
        {
            missionValueText.text = (Mathf.RoundToInt(clearMissionCount / (float)missionList.Length * 100)).ToString() + "%";
        }
        missionValueText.GetComponent<AutoPositionByTextWidth>().ResetPositionNow();
    }

    /// <summary>
    /// Expects values[0] to be the stage id. If the first value is missing, indexing throws before
    /// any field is set.
    /// </summary>
    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
    {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

        stageId = values[0];
        stageIdNoVersion = Utils.RemoveStageVersionString(stageId);

        var stageInfo = GameData.Instance.m_dicStage[stageId];
        var baseTextDict = GameData.Instance.texts;

        // Whether the stage that unlocks this one has been cleared decides between locked and open.
        // Among open stages, at least one clear makes it Clear.
        if (Global.Instance.CanEnterStage(stageInfo.unlockStageId) == true)
        {
            // At least one recorded clear makes the stage Clear; a count of zero leaves it
            // NoClear.
            if (Global.Instance.GetStageTotalClearCount(stageId) >= 1)
                stageEnterType = StageEnterType.Clear;
            else
                stageEnterType = StageEnterType.NoClear;

            // Open stages show the localized stage name and full-color images with a clickable
            // enter button.
            titleNameText.text = baseTextDict[stageInfo.stageNameDescription];
            helmetImage.color = Color.white;
            stageImage.color = Color.white;
            enterButton.interactable = true;
        }
        else
        {
            // Locked: the title is replaced by the unknown text, both images are tinted to 30%
            // grey, and the enter button is disabled.
            stageEnterType = StageEnterType.CantEnter;
            titleNameText.text = baseTextDict["MainUI_Unknown"];
            helmetImage.color = new Color(0.3f, 0.3f, 0.3f);
            stageImage.color = new Color(0.3f, 0.3f, 0.3f);
            enterButton.interactable = false;
        }
        // The floor, subtitle, stage sprite and fuel cost are shown the same way in every lock
        // state.
        floorText.text = Utils.GetFloorString(stageInfo.stageLevel);
        subTitleNameText.text = baseTextDict[stageInfo.description];

        stageImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/StageTitleBars", stageIdNoVersion);
        // With no reward item, the helmet image, owned check and info button are all hidden.
        // Otherwise the check shows when the player owns the helmet, and the info button shows
        // only when they don't.
        if (string.IsNullOrEmpty(stageInfo.rewardItemId))
        {
            helmetImage.gameObject.SetActive(false);
            helmetCheckObject.SetActive(false);
            helmetInfoButton.gameObject.SetActive(false);
        }
        else
        {
            helmetImage.gameObject.SetActive(true);

            helmetImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/HelmetIcons", stageInfo.rewardItemId);
            // The pivot and size helpers run after the sprite swap so they act on the new helmet
            // icon.
            helmetImage.GetComponent<AtlasPivotToPositionOnce>().Init();
            helmetSizeLimiter.ResetSize();

            helmetCheckObject.SetActive(Global.Instance.ContainsHelmet(stageInfo.rewardItemId));
            helmetInfoButton.gameObject.SetActive(!helmetCheckObject.activeSelf);
        }

        // Both fill methods read stageEnterType, so they must run after it is set above.
        SetStageInfoString(stageId);
        SetMissionInfoString(stageId);

        fuelCostText.text = stageInfo.energyCost.ToString();
    }
    /// <summary>
    /// Same steps as ChargeFuelByPlatinumCoinPopup: a successful coin charge re-runs the confirm
    /// handler.
    /// </summary>
    void ChargeFuelByPlatinumCoinAndConfirm()
    {
        bool sucess = SceneSingleton<MainMenuManager>.Instance.ChargeFuelByPlatinumCoin();
        if (sucess)
            OnConfirmEvent();
    }
    /// <summary>
    /// Writes the same gold, check mark and history fields as SetStageInfoString; Init calls
    /// SetStageInfoString.
    /// </summary>
    void SetStageInfoStringLegacy(string stageId)
    {
        var stageInfo = GameData.Instance.m_dicStage[stageId];
        var baseTextDict = GameData.Instance.texts;

        string normalString = " : ";

        firstKillGoldText.text = stageInfo.clearGold.ToString("#,##0");
        fistKillGoldPosition.ResetPositionNow();

        if (stageEnterType == StageEnterType.Clear)
        {
            firstKillCheckMark.gameObject.SetActive(true);
            firstKillCheckMark.transform.position = firstKillGoldText.transform.position;
            var p = firstKillCheckMark.rectTransform.anchoredPosition;
            firstKillCheckMark.rectTransform.anchoredPosition = new Vector2(p.x + (firstKillGoldText.preferredWidth - 1343f), firstKillCheckMark.rectTransform.anchoredPosition.y);


            clearTimeTitleText.text = baseTextDict["GameResult_ClearTime"] + normalString;
            StringBuilder sb = new StringBuilder();
            sb.Append(Utils.TimeToStringMMSS(Global.Instance.GetStageClearTime(stageId)));
            if (NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.ClearTime, stageId))
            {
                sb.Append("<color=#FF4573>");
                sb.Append("  ");
                sb.Append(GameData.Instance.texts["NewMark"]);
                sb.Append("</color>");

                NewMarkManager.Instance.RemoveClearTime(stageId);
            }
            clearTimeValueText.text = sb.ToString();
            clearTimeValueText.GetComponent<AutoPositionByTextWidth>().ResetPositionNow();

            totalRunTitleText.text = baseTextDict["MainUI_TotalRun"] + normalString;
            totalRunValueText.text = Global.Instance.GetStageTotalRunString(stageId);
            totalRunValueText.GetComponent<AutoPositionByTextWidth>().ResetPositionNow();

            totalUseBombTitleText.text = baseTextDict["MainUI_TotalUseBomb"] + normalString;
            totalUseBombValueText.text = Global.Instance.GetStageTotalBombString(stageId);
            totalUseBombValueText.GetComponent<AutoPositionByTextWidth>().ResetPositionNow();
        }
        else
        {
            firstKillCheckMark.gameObject.SetActive(false);
            clearTimeTitleText.text = baseTextDict["GameResult_ClearTime"] + normalString + baseTextDict["MainUI_Question"];
            clearTimeValueText.text = string.Empty;
            totalRunTitleText.text = baseTextDict["MainUI_TotalRun"] + normalString + baseTextDict["MainUI_Question"];
            totalRunValueText.text = string.Empty;
            totalUseBombTitleText.text = baseTextDict["MainUI_TotalUseBomb"] + normalString + baseTextDict["MainUI_Question"];
            totalUseBombValueText.text = string.Empty;
        }
    }
    /// <summary>
    /// Fills one box per mission, up to the number of boxes, and hides the rest. A locked stage
    /// shows the question text in every box. A never-cleared stage shows it in all boxes but the
    /// first. Only revealed missions can add to the cleared count.
    /// </summary>
    void SetMissionInfoString(string stageId)
    {
        var stageInfo = GameData.Instance.m_dicStage[stageId];
        var baseTextDict = GameData.Instance.texts;
        var missionInfoMap = GameData.Instance.m_dicMission;

        var missionList = stageInfo.missionId;
        int clearMissionCount = 0;
        int i;
        // Missions beyond the box count get no box, but they still count in the divisor of the
        // percentage below.
        int missionListCount = Mathf.Min(missionInfoBoxArray.Length, missionList.Length);
        for (i = 0; i < missionListCount; i++)
        {
            // The continue skips the mission lookup, so a hidden mission's id is never read from
            // the mission table.
            if ((stageEnterType == StageEnterType.NoClear && i > 0) || stageEnterType == StageEnterType.CantEnter)
            {
                missionInfoBoxArray[i].SetInfo(false, GameData.Instance.texts["MainUI_Question"]);
                continue;
            }

            string missionId = missionList[i];
            var missionInfo = GameData.Instance.m_dicMission[missionId];
            if (Global.Instance.ContainStageClearMissionList(stageId, missionId) == true)
            {
                clearMissionCount++;
                missionInfoBoxArray[i].SetInfo(true, Utils.GetMissionDescription(missionInfo, true));
            }
            else
            {
                missionInfoBoxArray[i].SetInfo(false, Utils.GetMissionDescription(missionInfo, false));
            }
        }

        // Continues from the index where the first loop stopped, so every box past the last filled
        // one is deactivated.
        for (; i < missionInfoBoxArray.Length; i++)
        {
            missionInfoBoxArray[i].Deactive();
        }

        missionTitleText.text = GameData.Instance.texts["MainUI_MissionPercent"];
        // An empty mission list shows a plain 0 with no percent sign and skips the division.
        if (missionList.Length == 0)
        {
            missionValueText.text = "0";
        }
        else
        {
            // Cleared over total is scaled and rounded. For example, 2 of 3 gives 66.67, shown as
            // 67%. With 3 boxes and 5 missions, 3 cleared gives 60%.
            missionValueText.text = (Mathf.RoundToInt(clearMissionCount / (float)missionList.Length * 100)).ToString() + "%";
        }
        missionValueText.GetComponent<AutoPositionByTextWidth>().ResetPositionNow();
    }
    /// <summary>
    /// Same action as OnShowHelmetInfo: opens the helmet popup for the reward item, or does nothing
    /// when there is none.
    /// </summary>
    public void ShowOpenHelmetPopup()
    {
        var stageInfo = GameData.Instance.m_dicStage[stageId];
        if (string.IsNullOrEmpty(stageInfo.rewardItemId))
            return;

        SceneSingleton<MainMenuPopupManager>.Instance.ShowHelmetChangePopup(stageInfo.rewardItemId, null);
    }
}
