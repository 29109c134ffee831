/*
 * Bundles what PopupController needs to open one popup later: the popup component, the string
 * parameters passed to its Init, and optional confirm and cancel callbacks.
 */
using UnityEngine;

public class PopupInfo
{
	public BasePopup						popup			= null;
	public string[]							parameters		= null;
	
	public BasePopup.OnConfirmCallbackEvent	onConfirm		= null;
	public BasePopup.OnCancelCallbackEvent	onCancel		= null;

	public PopupInfo()
	{
	}
	
	public PopupInfo(BasePopup popup, string[] paramArray, BasePopup.OnConfirmCallbackEvent confirmCallback = null, BasePopup.OnCancelCallbackEvent cancelCallback = null)
	{
		this.popup		= popup;
		parameters		= paramArray;
		onConfirm		= confirmCallback;
		onCancel		= cancelCallback;
	}
}
