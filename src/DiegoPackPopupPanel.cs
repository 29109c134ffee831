/*
 * Runs a timed sales popup for the IAP5Diego product. Init shows the product's price, picks a
 * banner sprite by the game's language and sets the do-not-show-today toggle's visibility from the
 * first value. While the panel is enabled, a repeating call refreshes a countdown built from the
 * stored pack start time and the pack period in game data. The toggle state is saved per day under
 * the key DiegoPackPopup. Confirming passes the purchase of the same product to the shared
 * purchasing service.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DiegoPackPopupPanel : BasePopup
{
	public Sprite englishSprite;

	public Sprite koreanSprite;

	public Sprite japaneseSprite;

	public Sprite chineseSprite;

	public Sprite chineseTraditionalSprite;

	public Sprite frenchSprite;

	public Sprite italianSprite;

	public Sprite germanSprite;

	public Sprite spanishSprite;

	public Sprite portugueseSprite;

	public Image bannerImage;

	public Text priceText;

	public Text timerText;

	public Toggle doNotShowTodayToggle;

	private ProductInfo diegoProduct;

	/// <summary>
	/// Logs a warning for each unassigned language sprite. Missing sprites are not replaced, so
	/// SelectSprite would assign null for that language.
	/// </summary>
	private void Validate()
	{
		if (englishSprite == null)
		{
			Debug.LogWarning("Must : englishSprite != null");
		}
		if (koreanSprite == null)
		{
			Debug.LogWarning("Must : koreanSprite != null");
		}
		if (japaneseSprite == null)
		{
			Debug.LogWarning("Must : japaneseSprite != null");
		}
		if (chineseSprite == null)
		{
			Debug.LogWarning("Must : chineseSprite != null");
		}
		if (chineseTraditionalSprite == null)
		{
			Debug.LogWarning("Must : chineseTraditionalSprite != null");
		}
		if (frenchSprite == null)
		{
			Debug.LogWarning("Must : frenchSprite != null");
		}
		if (italianSprite == null)
		{
			Debug.LogWarning("Must : italianSprite != null");
		}
		if (germanSprite == null)
		{
			Debug.LogWarning("Must : germanSprite != null");
		}
		if (spanishSprite == null)
		{
			Debug.LogWarning("Must : spanishSprite != null");
		}
		if (portugueseSprite == null)
		{
			Debug.LogWarning("Must : portugueseSprite != null");
		}
	}

	private void OnEnable()
	{
		bool flag = Utils.CanShowPopupToday("DiegoPackPopup");
		// The toggle means "do not show", so it must hold the inverse of whether the popup may
		// show today. It is written only when it disagrees, e.g. CanShow true with isOn true
		// becomes false.
		if (doNotShowTodayToggle != null && doNotShowTodayToggle.isOn == flag)
		{
			doNotShowTodayToggle.isOn = !flag;
		}
		// Refreshing at once avoids a stale timer during the first half second. The repeat then
		// runs every 0.5 s.
		RefreshTimerText();
		InvokeRepeating("RefreshTimerText", 0.5f, 0.5f);
	}

	private void OnDisable()
	{
		// Stops the repeating refresh so it does not run while hidden, and so a later OnEnable
		// does not stack a second repeat.
		CancelInvoke();
	}

	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
		doNotShowTodayToggle.gameObject.SetActive((!(values[0] == "ShowToggle")) ? true : false);
		diegoProduct = GlobalUi.Instance.unityInAppPurchasing.GetProduct("IAP5Diego");
		priceText.text = diegoProduct.priceText;
		SelectSprite();
	}

	private void SelectSprite()
	{
		// Any language without its own sprite, English included, falls back to the English banner.
		switch (Global.Instance.language)
		{
		case SystemLanguage.Korean:
			bannerImage.sprite = koreanSprite;
			break;
		case SystemLanguage.Japanese:
			bannerImage.sprite = japaneseSprite;
			break;
		case SystemLanguage.Chinese:
			bannerImage.sprite = chineseSprite;
			break;
		case SystemLanguage.ChineseTraditional:
			bannerImage.sprite = chineseTraditionalSprite;
			break;
		case SystemLanguage.Spanish:
			bannerImage.sprite = spanishSprite;
			break;
		case SystemLanguage.French:
			bannerImage.sprite = frenchSprite;
			break;
		case SystemLanguage.Italian:
			bannerImage.sprite = italianSprite;
			break;
		case SystemLanguage.German:
			bannerImage.sprite = germanSprite;
			break;
		case SystemLanguage.Portuguese:
			bannerImage.sprite = portugueseSprite;
			break;
		default:
			bannerImage.sprite = englishSprite;
			break;
		}
	}

	public void OnToogleDoNotShowToday()
	{
		Utils.SetDoNotShowPopupToday("DiegoPackPopup", doNotShowTodayToggle.isOn);
	}

	public void OnPressedBalloonXButton()
	{
		Utils.SetDoNotShowPopupToday("DiegoPackPopup", doNotShowTodayToggle.isOn);
	}

	public override void OnConfirmEvent()
	{
		base.OnConfirmEvent();
		GlobalUi.Instance.unityInAppPurchasing.PurchaseProduct("IAP5Diego", SuccessPurchase, null);
	}

	public void SuccessPurchase()
	{
	}

	private void RefreshTimerText()
	{
		TimeSpan remainTime = Utils.GetRemainTime(Global.Instance.diegoPackStartTime, GameData.Instance.m_etcInfo.diegoPackPeriod);
		// TotalSeconds is truncated to int, so anything under one second, or an expired negative
		// span, shows 00:00:00.
		if ((int)remainTime.TotalSeconds <= 0)
		{
			timerText.text = "00:00:00";
		}
		else
		{
			timerText.text = Utils.TimeSpanToStringHHMMSS(remainTime);
		}
	}

	public void OnPressedBannerButton()
	{
	}
}
