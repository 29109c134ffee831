/*
 * Shows a timed weapon-development message with a filling gauge and a looping sound, and confirms
 * itself after closeTime seconds. Init resets the timer and starts the loop; Update grows the
 * gauge until time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyWeaponPopupPanel : BasePopup 
{
	public float	closeTime = 3.0f;
	public AudioClip loopClip;
	public Text descriptionText;
	public RectTransform gageRectTransform;

	private float	totalGageWidth;
	private float	runningTime;
	private bool	isClosed;

	protected override void Awake()
	{
		base.Awake();

		// The gauge's starting width is kept as its full width.
		totalGageWidth	= gageRectTransform.sizeDelta.x;
	}

	private void Update()
	{	
		if (isClosed == true)
			return;
		
		runningTime	+= Time.deltaTime;
		if (runningTime >= closeTime) {
			// Set first so the sounds stop and confirm fires only once.
			isClosed = true;
			SoundManager.Instance.StopEffect3Loop();
			SoundManager.Instance.StopEffect3();
			OnConfirmEvent();
		} else {
			// Width grows linearly; with closeTime 3 and a full width of 300, 1.5 seconds gives
			// 150.
			gageRectTransform.sizeDelta = new Vector2((runningTime * totalGageWidth) / closeTime, gageRectTransform.sizeDelta.y);
		}
	}

	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
		
		descriptionText.text = GameData.Instance.texts["MainUI_WeaponDeveloping"];

		runningTime		= 0.0f;
		isClosed		= false;
		SoundManager.Instance.PlayEffect3Loop(loopClip);
	}
}
