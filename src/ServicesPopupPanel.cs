using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup with login or logout, rating, FAQ, terms, privacy, support and a country-specific legal
/// entry.
/// </summary>
public class ServicesPopupPanel : BasePopup
{
	public RectTransform popupWindow;
	public VerticalLayoutGroup optionListLayoutGroup;
	public GameObject loginGroup;
	public GameObject loginButtonObject;
	public GameObject logoutButtonObject;
	public GameObject commercialLawOrUseAgeObject;
	public Text CommercialLawOrUseAgeText;

	float originPopupWindowHeight;


	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		if (popupWindow != null)
		{
			// The height is read once in Awake, so every shrink below starts from the design
			// height instead of adding up.
			originPopupWindowHeight = popupWindow.sizeDelta.y;
		}
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		NativeManager.ActionGameServiceConnected += ActionGameServiceConnected;
		NativeManager.ActionGameServiceDisconnected += ActionGameServiceDisconnected;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable()
	{
		if (NativeManager.hasIntance)
		{
			NativeManager.ActionGameServiceConnected -= ActionGameServiceConnected;
			NativeManager.ActionGameServiceDisconnected -= ActionGameServiceDisconnected;
		}
	}

	/// <summary>
	/// Init the specified confirmCallbackFunction, cancelCallbackFunction and values.
	/// </summary>
	/// <param name="confirmCallbackFunction">Confirm callback function.</param>
	/// <param name="cancelCallbackFunction">Cancel callback function.</param>
	/// <param name="values">Values.</param>
	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

		ResetLoginoutButton();
	}

	/// <summary>
	/// Resets the loginout button.
	/// </summary>
	void ResetLoginoutButton()
	{
		// Buttons follow the current connection state; this also runs on connect and disconnect
		// events so they stay correct while the popup is open.
		if (NativeManager.Instance.IsGameServiceConnected())
		{
			loginButtonObject.SetActive(false);
			logoutButtonObject.SetActive(true);
		}
		else
		{
			loginButtonObject.SetActive(true);
			logoutButtonObject.SetActive(false);
		}

		string countryCode = Utils.GetCountryCode(); 

		// JP shows the commercial law notice and KR the usage age notice;
		// OnServiceCommercialLawOrUseAge must stay in step with these country codes.
		if (countryCode == "JP")
		{
			commercialLawOrUseAgeObject.SetActive(true);
			CommercialLawOrUseAgeText.text = GameData.Instance.texts["ServiceCommercialLaw"];
		}
		else if (countryCode == "KR")
		{
			commercialLawOrUseAgeObject.SetActive(true);
			CommercialLawOrUseAgeText.text = GameData.Instance.texts["ServiceUseAge"];
		}
		else
		{
			// Outside JP and KR the legal row is hidden and the window loses one layout spacing.
			// Example: 600 high with spacing 20 becomes 580 every time this runs.
			popupWindow.sizeDelta = new Vector2(popupWindow.sizeDelta.x, originPopupWindowHeight - optionListLayoutGroup.spacing);
			commercialLawOrUseAgeObject.SetActive(false);
		}
	}

	public void OnServiceCommercialLawOrUseAge()
	{
		// Only JP opens a web page, chosen by platform; every other country, in practice KR
		// because the button is hidden elsewhere, opens the age popup.
		if (Utils.GetCountryCode() == "JP")
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				Application.OpenURL(GameData.Instance.m_etcInfo.commercialLawUrlAndroid);
			}
			else
			{
				// Any platform that is not Android, including the editor, gets the iOS address.
				Application.OpenURL(GameData.Instance.m_etcInfo.commercialLawUrlIos);
			}
		}
		else
		{
			SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperUseAgePopup();
		}
	}

	public void OnRateUs()
	{
		NativeManager.Instance.OpenRatingPage();
	}

	/// <summary>
	/// Raises the goto FAQ event.
	/// </summary>
	public void OnGotoFAQ()
	{
		// Chinese Simplified and English have no entry here and use the default support address.
		SystemLanguage language = Utils.GetLanguage();
		if (language == SystemLanguage.French)
		{
			Application.OpenURL(GameData.Instance.m_etcInfo.FrenchCSWebUrl);
		}
		else if (language == SystemLanguage.German)
		{
			Application.OpenURL(GameData.Instance.m_etcInfo.GermanCSWebUrl);
		}
		else if (language == SystemLanguage.Korean)
		{
			Application.OpenURL(GameData.Instance.m_etcInfo.KoreanCSWebUrl);
		}
		else if (language == SystemLanguage.Japanese)
		{
			Application.OpenURL(GameData.Instance.m_etcInfo.JapaneseCSWebUrl);
		}
		else if (language == SystemLanguage.ChineseTraditional)
		{
			Application.OpenURL(GameData.Instance.m_etcInfo.ChineseTraditionalCSWebUrl);
		}
		else if (language == SystemLanguage.Spanish)
		{
			Application.OpenURL(GameData.Instance.m_etcInfo.SpanishCSWebUrl);
		}
		else if (language == SystemLanguage.Portuguese)
		{
			Application.OpenURL(GameData.Instance.m_etcInfo.PortugueseCSWebUrl);
		}
		else if (language == SystemLanguage.Italian)
		{
			Application.OpenURL(GameData.Instance.m_etcInfo.ItalianCSWebUrl);
		}
		else
		{
			Application.OpenURL(GameData.Instance.m_etcInfo.CSWebUrl);
		}
	}

	/// <summary>
	/// Raises the goto term event.
	/// </summary>
	public void OnGotoTerm()
	{
		Utils.GotoTermsOfService();
	}

	/// <summary>
	/// Raises the goto privacy event.
	/// </summary>
	public void OnGotoPrivacy()
	{
		Utils.GotoPrivacyPolicy();
	}

	/// <summary>
	/// Raises the goto CSS ticket event.
	/// </summary>
	public void OnGotoCSTicket()
	{
		Utils.GotoCSTicket();
	}

	/// <summary>
	/// Raises the login event.
	/// </summary>
	public void OnLogin()
	{
		// No completion callback is passed; the button swap comes from the connection events
		// subscribed in OnEnable.
		NativeManager.Instance.ConnectGameService(null);
	}

	/// <summary>
	/// Raises the logout event.
	/// </summary>
	public void OnLogout()
	{
		NativeManager.Instance.DisconnectGameService(null);
	}

	/// <summary>
	/// Actions the game service connected.
	/// </summary>
	void ActionGameServiceConnected()
	{
		ResetLoginoutButton();
	}

	/// <summary>
	/// Actions the game service disconnected.
	/// </summary>
	void ActionGameServiceDisconnected()
	{
		ResetLoginoutButton();
	}
}
