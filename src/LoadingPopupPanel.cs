/*
 * Shows a loading message and keeps the screen from sleeping while the popup is enabled. If the
 * second value is a positive number of seconds, the popup confirms itself after that time.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class LoadingPopupPanel : BasePopup
{
    public Text text;

	private float autoCloseTimeValue;

	void OnEnable ()
	{
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void OnDisable(){
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
        
        // Stops the timer of any earlier Init, so calling Init again restarts the countdown
        // instead of adding a second one.
        StopAllCoroutines();

		if(text != null)
            text.text = values[0];

        // values[1] must parse as a float. Zero or a negative value means no auto-close, so the
        // popup stays open until it is closed some other way.
        autoCloseTimeValue = float.Parse(values[1]);

        if (autoCloseTimeValue > 0)
        {
            StartCoroutine(AutoClose());
        }
	}

    IEnumerator AutoClose()
    {
        yield return new WaitForSeconds(autoCloseTimeValue);
        
        OnConfirmEvent();
    }
}
