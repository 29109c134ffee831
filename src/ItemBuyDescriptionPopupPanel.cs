/*
 * Writes the item name from values[0] and the description from values[1], then runs the base
 * setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBuyDescriptionPopupPanel : BasePopup
{
	public Text descriptionText;
    public Text itemNameText;

	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
        itemNameText.text = values[0];
		descriptionText.text = values[1];

		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
	}
}
