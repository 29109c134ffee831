/*
 * Plays a radio dialogue on each radio button click. Keys queued through AddMandatoryDialouges are
 * served first, one per click, in the order they were added. When the queue is empty, a click
 * picks a random regular dialogue that the current difficulty and stage progress allow.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RadioButtonController : MonoBehaviour 
{
    private Queue<string> mandatoryDialogueQueue = new Queue<string>();

    #region UnityButtonEvent
    public void OnClickRadio()
    {
        if(mandatoryDialogueQueue.Count > 0)
        {
            SceneSingleton<MainMenuManager>.Instance.communicationPanel.StartMandatoryRadioDialogue(mandatoryDialogueQueue.Dequeue());
        }
        else
        {
            var difficutyInfo = GameData.Instance.m_dicDifficulty[Global.Instance.difficultyId];
            var fromIndex = difficutyInfo.difficultyIndex;
            // The upper bound defaults to the number of radio dialogue entries. When
            // accessPreviousDifficulty is set, it instead stops one below that difficulty's
            // starting index.
            var toIndex = GameData.Instance.radioDialogues.Keys.Count;
            if(!string.IsNullOrEmpty(difficutyInfo.accessPreviousDifficulty))
            {
                toIndex = GameData.Instance.m_dicDifficulty[difficutyInfo.accessPreviousDifficulty].difficultyIndex - 1;
            }
            // Integer Random.Range excludes its maximum, so the +1 lets toIndex itself be drawn.
            var getRandomRadioIndex = UnityEngine.Random.Range(fromIndex, toIndex + 1);

            RadioDialogueInfo radioDialogueInfo;
            var accessStageName = string.Empty;
            var myDifficult = Global.Instance.difficultyId;
            // Walks forward from the random index and wraps around, testing each index once; for
            // example, range 2..5 starting at 4 checks 4, 5, 2, 3. If no candidate passes both
            // checks, the click does nothing.
            for(var ix = fromIndex; ix <= toIndex; ix++)
            {
                radioDialogueInfo = GameData.Instance.radioDialogues[getRandomRadioIndex.ToString()][0];
                accessStageName = radioDialogueInfo.stageId;
                if(string.IsNullOrEmpty(accessStageName) || Global.Instance.GetStageTotalClearCount(accessStageName) > 0)
                {
                    if(string.IsNullOrEmpty(radioDialogueInfo.difficulty) == true || radioDialogueInfo.difficulty == myDifficult)
                    {
                        SceneSingleton<MainMenuManager>.Instance.communicationPanel.StartRadioDialogue(getRandomRadioIndex.ToString());
                        Global.Instance.IncreaseLog("Radio", 1, string.Empty);
                        return;
                    }
                }

                ++getRandomRadioIndex;
                if(getRandomRadioIndex > toIndex)
                {
                    getRandomRadioIndex = fromIndex;
                }
            }
        }
    }
    #endregion

    #region PublicFunc
    public void AddMandatoryDialouges(string mandatoryRadioDialogueKey)
    {
        // Stops a key from being queued twice when the new-mark scan runs again.
        if(mandatoryDialogueQueue.Contains(mandatoryRadioDialogueKey) == true)
        {
            return;
        }
        mandatoryDialogueQueue.Enqueue(mandatoryRadioDialogueKey);
    }
    #endregion
}
