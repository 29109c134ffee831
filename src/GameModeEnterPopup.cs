/*
 * Shows the entry screen for the game mode whose id arrives as values[0]: floor, titles, stage bar
 * sprite, energy cost, reward helmet and run and bomb stats. Init stores the id and its
 * GameModeInfo in fields that CanEnter, OnConfirmEvent and OnShowHelmetInfo read later, so Init
 * must run before any button is used. CanEnter returns an empty string when entry is allowed,
 * otherwise a localized reason. Init uses that result to pick which enter button is visible, and
 * OnConfirmEvent checks it again. Confirming then shows the reason, opens the fuel charge popup,
 * or loads gameplay at the mode's first stage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameModeEnterPopup : BasePopup
{
	public Text floorText;             // 층수 텍스트
	public Text subTitleNameText;    // 부제 텍스트
	public Text titleNameText;       // 타이틀 텍스트
	public Image stageImage;         // 배경 이미지
    public Image helmetImage;

    public Button helmetInfoButton;

    public Button enterButton;

	public Button disableEnterButton;
	public ImageSizeLimiter helmetSizeLimiter;
	public Text fuelCostText;          // 입장 비용

	public Text killRewardText;        // 킬 골드
    public AutoPositionByTextWidth killGoldPosition;

	public Text totalRunTitleText;     // 총 런
	public Text totalRunValueText;     // 총 런

	public Text totalUseBombTitleText; // 총 사용한 폭탄
	public Text totalUseBombValueText; // 사용한 폭탄 수
	public GameObject helmetCheckObject;

	private string gameModeId;
	private GameModeInfo gameModeInfo;

	/// <summary>
	/// The disabled button still routes to OnConfirmEvent, so tapping it re-runs CanEnter and shows
	/// the player why entry is blocked.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// disableEnterButton 리스너 초기화
		disableEnterButton.onClick.AddListener(this.OnConfirmEvent);
	}

	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

		// values needs at least one element; the id is used both as the m_dicGameMode key and as
		// the sprite name in the stage title bar atlas.
		gameModeId = values[0];
		var strings = GameData.Instance.texts;
		this.gameModeInfo = GameData.Instance.m_dicGameMode[gameModeId];

		floorText.text = gameModeInfo.stageLevel.ToString();   //floor
        subTitleNameText.text = strings[gameModeInfo.description];
        titleNameText.text = strings[gameModeInfo.stageNameDescription];
        stageImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/StageTitleBars", gameModeId);
		fuelCostText.text = gameModeInfo.energyCost.ToString();

		// An empty result means every entry condition passed, so the blocked button is hidden.
		if (string.IsNullOrEmpty(this.CanEnter()))
		{
			disableEnterButton.gameObject.SetActive(false);
		}
		else
		{
			disableEnterButton.gameObject.SetActive(true);
		}

		// The real enter button mirrors the blocked one, so exactly one of the two is visible.
		enterButton.gameObject.SetActive(!disableEnterButton.gameObject.activeSelf);

		// An empty rewardItemId means this mode awards no helmet, so the icon, owned check mark
		// and info button are all hidden.
		if (string.IsNullOrEmpty(gameModeInfo.rewardItemId))
		{
            helmetImage.gameObject.SetActive(false);

			helmetCheckObject.SetActive(false);
			helmetInfoButton.gameObject.SetActive(false);
		}
		else
		{
            helmetImage.gameObject.SetActive(true);

			helmetImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/HelmetIcons", gameModeInfo.rewardItemId);
			// After the sprite changes, the pivot and size are reset so the new icon is laid out
			// for its own dimensions.
			helmetImage.GetComponent<AtlasPivotToPositionOnce>().Init();
			this.helmetSizeLimiter.ResetSize();

			// The check mark shows when the helmet is already owned; the info button appears only
			// when it is not.
			helmetCheckObject.SetActive(Global.Instance.ContainsHelmet(gameModeInfo.rewardItemId));
			helmetInfoButton.gameObject.SetActive(!helmetCheckObject.activeSelf);
		}

		SetGadeModeInfoString(gameModeInfo);
	}

	/// <summary>
	/// Entry blocks are checked before fuel, so a locked mode never offers a fuel charge.
	/// </summary>
	public override void OnConfirmEvent()
	{
		string cantEnterString = this.CanEnter();

		if (!string.IsNullOrEmpty(cantEnterString))
		{
			SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperNormalPopup(cantEnterString, false, null, null);
		}
		else if (GameData.Instance.m_dicGameMode[this.gameModeId].energyCost > (int)Global.Instance.GetFuel())
		{
            SceneSingleton<MainMenuPopupManager>.Instance.ShowChargeFuelPopup(false, ChargeFuelByPlatinumCoinPopup, null, this.OnConfirmEvent);
		}
		else
		{
			// Gameplay starts at the mode's first stage id, which GameData derives from the mode
			// id.
			string startGameModeId = GameData.Instance.GetFirstGameModeStageId(this.gameModeId);


			GlobalUi.Instance.sceneLoader.GotoGamePlay(SceneLoader.TransitionType.Door, startGameModeId, false);


			Global.Instance.isGameMode = true;

			// The base confirm handling runs only on this success path, so the popup stays open
			// while entry is blocked or fuel is short.
			base.OnConfirmEvent();
		}
	}

	public void OnShowHelmetInfo()
	{
		// This guard keeps the helmet popup from opening for modes without a reward helmet.
		if (string.IsNullOrEmpty(gameModeInfo.rewardItemId))
		{
			return;
		}
		SceneSingleton<MainMenuPopupManager>.Instance.ShowHelmetChangePopup(gameModeInfo.rewardItemId, null);
	}
    
    
    /// <summary>
    /// Conditions are tested in this order and the first failure wins. Example: a player who has
    /// not unlocked the stage and is also under the level gets only Popup_BlockEnterStage.
    /// </summary>
    private string CanEnter()
	{
		if (!Global.Instance.CanEnterStage(this.gameModeInfo.unlockStageId))
		{
			return GameData.Instance.texts["Popup_BlockEnterStage"];
		}
		else if (!Utils.IsGameModeDay())
		{
			return GameData.Instance.texts["GameMode_NoEventTime"];
		}
		else if (!this.CanLevel())
		{
			// The message is formatted with the required unlockStageLevel.
			return string.Format(GameData.Instance.texts["GameMode_CantEnterLowLevel"], gameModeInfo.unlockStageLevel);
		}
		else
		{
			return string.Empty;
		}
	}
    
	/// <summary>
	/// Confirm callback of the fuel popup: after a successful platinum coin charge it calls
	/// OnConfirmEvent again, which rechecks entry and fuel.
	/// </summary>
	private void ChargeFuelByPlatinumCoinPopup()
	{
		bool isSuccess = SceneSingleton<MainMenuManager>.Instance.ChargeFuelByPlatinumCoin();

		if (isSuccess)
		{
			OnConfirmEvent();
		}
	}

	private bool CanLevel()
	{
		// The comparison is inclusive: level 10 passes when unlockStageLevel is 10.
		return (int)Global.Instance.level >= gameModeInfo.unlockStageLevel;
	}

	/// <summary>
	/// Each text is set before ResetPositionNow is called on it, because those positions depend on
	/// the current text width.
	/// </summary>
	private void SetGadeModeInfoString(GameModeInfo info)
	{
		var globalString = GameData.Instance.texts;

		const string ValueDivideStr = " : ";


		// 킬 골드
		killRewardText.text = info.clearGold.ToString("#,##0");

		
		killGoldPosition.ResetPositionNow();

		// 총 런
		totalRunTitleText.text = globalString["MainUI_TotalRun"] + ValueDivideStr;
		// Run and bomb totals come from Global already formatted as strings for this mode id.
		totalRunValueText.text = Global.Instance.GetStageTotalRunString(gameModeId);

		// 총 사용한 폭탄
		totalUseBombTitleText.text = globalString["MainUI_TotalUseBomb"] + ValueDivideStr;
		totalUseBombValueText.text = Global.Instance.GetStageTotalBombString(gameModeId);

		totalRunValueText.GetComponent<AutoPositionByTextWidth>().ResetPositionNow();
		totalUseBombValueText.GetComponent<AutoPositionByTextWidth>().ResetPositionNow();
	}
}
