/*
 * Shows a settings popup whose toggles and language dropdown mirror option values held on
 * Global.Instance. Each time it is enabled, SetToggle copies the saved values into the controls,
 * then SetButtonInteractives decides which navigation buttons can be used and which optional rows
 * are shown. When a user changes a control, its callback writes the new value back to
 * Global.Instance and saves the options. SetPopupWindowHeight resizes the window around the
 * optional force-touch and video rows.
 */
using UnityEngine;
using UnityEngine.UI;
using BalloonGameLibrary;

public class SettingPopupPanel : BasePopup {
	public Toggle soundToggle;
	public Toggle musicToggle;
	public Toggle recordingToggle;
	public CanvasGroup recordingButtonCanvas;
	public Toggle faceCamToggle;
	public Toggle forceTouchToogle;

	public AudioClip clickClip;

	public Button mainMenuButton;
	public Button replayButton;

	public GameObject exitGameButtonObject;

	public Dropdown languageDropdown;

	public GameObject forceTouchGroup;
	public GameObject videoGroup;
	public RectTransform popupWindow;
	/// <summary>
	/// True only while SetToggle is writing values into the controls. Setting Toggle.isOn or
	/// Dropdown.value raises their change events, and each callback returns early on this flag so
	/// those writes don't play sounds, save options or reload the title.
	/// </summary>
	bool onlyOnce = false;

	/// <summary>
	/// Window height without the optional rows, read in Awake before any resize. For example, a
	/// base height of 400 with rows preferring 80 and 120 gives 600.
	/// </summary>
	float defaultHeight = 0f;

    protected override void Awake()
    {
        base.Awake();

        if(popupWindow != null)
        {
            defaultHeight = popupWindow.sizeDelta.y;
        }
    }

    void SetButtonInteractives(){
		// With either button unassigned, only the force-touch row and the window height are
		// updated.
		if(mainMenuButton == null || replayButton == null) {
			SetForceTouch();
			return;
		}

		if(Global.Instance.isTutorial){
			this.mainMenuButton.interactable = false;
			this.replayButton.interactable = false;
			this.mainMenuButton.gameObject.SetActive(false);
			this.exitGameButtonObject.SetActive(true);
		}else{
			this.mainMenuButton.interactable = true;
			// Replay stays disabled in boss rush mode.
			this.replayButton.interactable = !Global.Instance.isBossRushMode;
		}
	}

	void SetForceTouch() {
		if(forceTouchGroup == null) return;

		forceTouchGroup.SetActive(Utils.ForceTouchSupported());
		SetPopupWindowHeight();
    }

    #region Init&Notice
    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values) {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
	}
	#endregion

	void SetToggle() {
        onlyOnce = true;

        // Set SFX
		if (soundToggle != null && soundToggle.isOn != Global.Instance.soundOn)
			soundToggle.isOn = Global.Instance.soundOn;
		// Set Music
		if (musicToggle != null && musicToggle.isOn != Global.Instance.musicOn)
			musicToggle.isOn = Global.Instance.musicOn;
        // Set ForceTouch Value
        if (forceTouchToogle != null && forceTouchToogle.isOn != Global.Instance.forceTouchOn) {
            forceTouchToogle.isOn = Global.Instance.forceTouchOn;
        }

        // The recording section is handled only when both toggles are assigned. On unsupported
        // devices it is hidden, switched off and dimmed.
        if (recordingToggle != null && faceCamToggle != null) {
            if(!SocialManager.IsSupportRecoding()) {
                videoGroup.SetActive(false);
                this.recordingToggle.interactable = false;
                this.faceCamToggle.interactable = false;
                this.recordingToggle.isOn = false;
                this.recordingButtonCanvas.alpha = 0.15f;
            } else {
                videoGroup.SetActive(true);
                // Face cam starts non-interactable. OnToggleRecording enables it when a user turns
                // recording on.
                faceCamToggle.interactable = false;

                if (recordingToggle.isOn != Global.Instance.useRecording)
                    recordingToggle.isOn = Global.Instance.useRecording;
                if (faceCamToggle.isOn != Global.Instance.useRecordingFaceCam)
                    faceCamToggle.isOn = Global.Instance.useRecordingFaceCam;
            }

            SetPopupWindowHeight();
        }

        if (languageDropdown != null) {
			// Options are added only while the list is empty, so enabling the popup again doesn't
			// duplicate entries.
			if(languageDropdown.options.Count == 0) {
				for (int i = 0; i < GameData.MENU_SUPPORTED_LANGUAGE_NAMES.Length; i++) {
					languageDropdown.options.Add(new Dropdown.OptionData(GameData.MENU_SUPPORTED_LANGUAGE_NAMES[i]));
				}
			}

			int index = GameData.GetGameLanguageIndex(Global.Instance.language);
			languageDropdown.value = index;
			// Updates the caption so it shows the selected language.
			languageDropdown.RefreshShownValue();
		}

		// Cleared so that later changes made by the user reach the callbacks.
		onlyOnce = false;
	}

	/// <summary>
	/// Runs on each show, so the controls always reflect the current Global values.
	/// </summary>
	void OnEnable() {
		SetToggle();
		SetButtonInteractives();
	}

	public void OnClickJoystickSetting() {
		GlobalUi.Instance.globalPopup.ShowJoystickSettingPopupPanel(null, null);
	}

	void OnApplicationPause(bool pause) {
        if(!pause) {
            // When the app resumes, force-touch support is checked again, but only in the layout
            // without the menu and replay buttons.
            if (mainMenuButton == null || replayButton == null) SetForceTouch();
        }
	}

	void SetPopupWindowHeight() {
		float height = 0f;

        // Adds a row's height only when its feature is supported, matching the rows that
        // SetForceTouch and SetToggle made visible.
        if (Utils.ForceTouchSupported()) height += forceTouchGroup.GetComponent<LayoutElement>().preferredHeight;
        if (SocialManager.IsSupportRecoding()) height += videoGroup.GetComponent<LayoutElement>().preferredHeight;

        popupWindow.sizeDelta = new Vector2(popupWindow.sizeDelta.x, defaultHeight + height);
    }

	#region Callback
	public void OnToggleSound() {
		if(onlyOnce) return;

		if(soundToggle.isOn) SoundManager.Instance.PlaySteadyEffect(clickClip);
		Global.Instance.PlaySound(soundToggle.isOn);
		Global.Instance.SaveOptions();
	}

    public void OnToggleMusic() {
		if(onlyOnce) return;

		if(musicToggle.isOn) SoundManager.Instance.PlaySteadyEffect(clickClip);
		Global.Instance.PlayMusic(musicToggle.isOn);
		Global.Instance.SaveOptions();
	}

    public void OnToogleForceTouch() {
        if (onlyOnce) return;

        SoundManager.Instance.PlaySteadyEffect(clickClip);
        Global.Instance.forceTouchOn = forceTouchToogle.isOn;
        Global.Instance.SaveOptions();
    }

	public void OnToggleRecording() {
		if(onlyOnce) return;

		SoundManager.Instance.PlaySteadyEffect(clickClip);
		Global.Instance.useRecording = recordingToggle.isOn;
		// Face cam can be changed only while recording is on.
		faceCamToggle.interactable = Global.Instance.useRecording ? true : false;
		Global.Instance.SaveOptions();
	}

    public void OnToggleFaceCam() {
        if (onlyOnce) return;

        SoundManager.Instance.PlaySteadyEffect(clickClip);
        Global.Instance.useRecordingFaceCam = faceCamToggle.isOn;
        Global.Instance.SaveOptions();
    }

    public void OnLanguageDropdownValueChange() {
        if(onlyOnce) return;

        // Saves the chosen language, refreshes the UI text and returns to the title scene.
        Global.Instance.language = GameData.GetGameLanguage(languageDropdown.value);
        Global.Instance.SaveOptions();
        GlobalUi.Instance.LanguageChanged();
		GlobalUi.Instance.sceneLoader.GotoTitle();
	}
	#endregion
}
