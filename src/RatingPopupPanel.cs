/*
 * Handles a rate-the-game prompt with three outcomes, storing Rated, Remind or Declined in the
 * global rateUs option and saving options after each; only confirming opens the native rating
 * page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RatingPopupPanel : BasePopup
{
	public Button	laterButton;
	public Text		descriptionText;
	public Text		okText;
	public Text		cancelText;
	public Text		laterText;
	
	protected override void Awake()
	{
		base.Awake();
		
		if(laterButton)
		{
			laterButton.onClick.AddListener(() => OnLaterEvent());
		}
	}
	
	public override void OnConfirmEvent()
	{
		base.OnConfirmEvent();

		Global.Instance.rateUs = Global.RateUs.Rated;
		Global.Instance.SaveOptions();
		
		NativeManager.Instance.OpenRatingPage();
	}
	
	public void OnLaterEvent()
	{
		// Calling the base cancel directly closes the popup without running this class's
		// OnCancelEvent override, which would record Declined.
		base.OnCancelEvent();
		
		Global.Instance.rateUs = Global.RateUs.Remind;
		Global.Instance.SaveOptions();
	}
	
	public override void OnCancelEvent()
	{
		base.OnCancelEvent();
		
		Global.Instance.rateUs = Global.RateUs.Declined;
		Global.Instance.SaveOptions();
	}
}
