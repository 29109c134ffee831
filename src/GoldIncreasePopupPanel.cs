/*
 * Shows the message from values[0], then closes itself by calling OnConfirmEvent from a coroutine
 * after the number of seconds parsed from values[1].
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GoldIncreasePopupPanel : BasePopup
{
	public Text text;

	private float lifetime = 2.0f;

	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

		text.text = values[0];
		lifetime = float.Parse(values[1]);
		StartCoroutine(this.AutoClose());
	}

	IEnumerator AutoClose()
	{
		yield return new WaitForSeconds(lifetime);
		this.OnConfirmEvent();
	}
}
