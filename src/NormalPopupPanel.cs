/*
 * Sets the popup text from values[0], then decides whether the confirm and cancel buttons are
 * visible, based on the "Single"/"Double" marker in values[1] and on which callbacks are non-null.
 * It then hands the callbacks and values to BasePopup.Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalPopupPanel : BasePopup
{
    public Text descriptionText;

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
    {
        // values must be non-null and hold at least one entry, or this indexing throws. With
        // exactly one entry, the block below is skipped and both buttons keep their previous
        // visibility.
        descriptionText.text = values[0];

        // 오로지 긍정 버튼만 있거나.. 부정 버튼만 있는 경우
        if (values.Length > 1)
        {
            // A single-button popup shows confirm when a confirm callback exists. Otherwise it
            // shows only cancel, so the user always has a way to close it.
            if (values[1] == "Single")
            {
                if (confirmCallbackFunction != null)
                {
                    confirmButton.gameObject.SetActive(true);
                    cancelButton.gameObject.SetActive(false);
                }
                else if (confirmCallbackFunction == null)
                {
                    confirmButton.gameObject.SetActive(false);
                    cancelButton.gameObject.SetActive(true);
                }
            }
            else
            {
                // In double mode, both buttons appear if either callback is set. With no callbacks
                // at all, only cancel is shown.
                if (confirmCallbackFunction != null || cancelCallbackFunction != null)
                {
                    confirmButton.gameObject.SetActive(true);
                    cancelButton.gameObject.SetActive(true);
                }
                else
                {
                    confirmButton.gameObject.SetActive(false);
                    cancelButton.gameObject.SetActive(true);
                }
            }
        }
        // Runs after button visibility has been set.
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
    }
}
