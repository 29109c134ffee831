/*
 * Shows the radio button's new mark when an unshown mandatory radio dialogue is available. Each
 * enable waits for Global to finish initializing, then queues every eligible key into the radio
 * controller. The same scan therefore fills both the mark and the controller's queue.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class RadioButtonNewMark : MonoBehaviour
{
    public RadioButtonController    radioButtonController;
    public ImageColorLooper         colorLooper;
    public Image                    newMarkImage;

    #region MonoBehaviourFunc
    void OnEnable()
    {
        StartCoroutine(CheckNewMandatoryDialogues());
    }
    #endregion

    #region IEnumFunc
    IEnumerator CheckNewMandatoryDialogues()
    {
        // Hidden first, so a scan that finds nothing leaves the mark off.
        newMarkImage.enabled = false;

        while(!Global.Instance.isInitialized)
        {
            yield return new WaitForEndOfFrame();
        }

        var enumerator = GameData.Instance.mandatoryRadioDialogues.GetEnumerator();
        var myDifficult = Global.Instance.difficultyId;
        while(enumerator.MoveNext())
        {
            if(Global.Instance.IsShowedMandatoryRadioDialogue(enumerator.Current.Key) == false)
            {
                // 난이도 조건 확인
                if(!string.IsNullOrEmpty(enumerator.Current.Value[0].difficulty))
                {
                    if (myDifficult != enumerator.Current.Value[0].difficulty)
                    {
                        continue;
                    }
                }

                // 스테이지 조건 확인
                var stageName = enumerator.Current.Value[0].stageId;
                // An empty stage id means there is no stage requirement; otherwise the stage must
                // have been cleared at least once.
                if(string.IsNullOrEmpty(stageName) || Global.Instance.GetStageTotalClearCount(stageName) > 0)
                {
                    newMarkImage.enabled = true;
                    radioButtonController.AddMandatoryDialouges(enumerator.Current.Key);
                }
            }
        }

        // The colour loop runs only while the mark is visible.
        colorLooper.enabled = newMarkImage.enabled;

        yield break;
    }
    #endregion

    #region PublicFunc
    public void ResetNewMark()
    {
        // Reruns the scan; keys that are already queued are skipped by the controller.
        OnEnable();
    }
    #endregion
}
