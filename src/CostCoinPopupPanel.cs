/*
 * Shows a cost confirmation popup. Init copies the first value into the description and the second
 * into the coin cost, so callers must pass at least two strings.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class CostCoinPopupPanel : BasePopup
{
	public Text descriptionText;

	public Text costCoinText;

	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
		descriptionText.text = values[0];
		costCoinText.text = values[1];
	}
}
