/*
 * Shows one game-mode entry in the list: its unlock level, name, title-bar sprite, lock overlay
 * and cleared mark, dimmed outside game-mode days or while the player's level is too low. Init
 * must run before Refresh or a click, because both read gameModeId and gameModeInfo. A click
 * branches on clear counts, and if the chain's last stage is already cleared it offers a paid
 * reset. The reset walks the chain, charges gold, saves, and asks the parent GameModePanel to
 * refresh every entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeInfoPanel : MonoBehaviour
{
	public AudioClip clickClip;
	public Text levelLimitText;
	public Text stageNameText;
	public Image stageTitleBarImage;
	public Image stageLineImage;
	public Sprite stageLineSprite;
	public Sprite stageLineDisabletSprite;
	public GameObject lockObject;
	public Image lockImage;
	public GameObject clearedMark;

	string		gameModeId;
	GameModeInfo	gameModeInfo;

	GameModePanel	gameModePanel;

	const string  textHeadString = "Lv. ";

	
	/// <summary>
	/// Confirm callback of the reset popup; follows nextStageID from the first stage until an empty
	/// id, and each id met must be a key in m_dicGameMode or the lookup throws.
	/// </summary>
	void ResetClearedGameModes()
	{
		string stageId = GameData.Instance.GetFirstGameModeStageId(gameModeId);
		while (true)
		{
			Global.Instance.ResetStageTotalClear(stageId);
			stageId = GameData.Instance.m_dicGameMode[stageId].nextStageID;
			if (string.IsNullOrEmpty(stageId))
				break;
		}

		// Refreshes all sibling entries, since their cleared marks read the counts just reset.
		gameModePanel.RefreshOpenState();

		int resourcesDecreaseNum = GameData.Instance.m_etcInfo.goldToResetGameModeStage;
		Global.Instance.DecreaseTotalGold(resourcesDecreaseNum);
		Global.Instance.SaveResources();

		Global.Instance.SaveStages();
		NativeManager.Instance.SaveDataToCloud_Auto();

		GlobalUi.Instance.spectrum.EconomySinkEvent ("campaign", "reopen_special_boss", "", "gold", resourcesDecreaseNum) ;
	}

	void Awake()
	{
		// GameModePanel calls Instantiate before SetParent, so Awake runs with no parent yet and
		// finds nothing; Init repeats the lookup after parenting.
		gameModePanel = GetComponentInParent<GameModePanel>();
	}

	public void Init(string gameModeId, GameModeInfo info)
	{
		this.gameModeId	 = gameModeId;
		this.gameModeInfo = info;
		gameModePanel = GetComponentInParent<GameModePanel>();
		// With unlockStageLevel 15 the label reads "Lv. 15".
		levelLimitText.text = textHeadString + this.gameModeInfo.unlockStageLevel;
		stageNameText.text  = GameData.Instance.texts[info.stageNameDescription];
		stageTitleBarImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/StageTitleBars", this.gameModeId);

		// Red while the player's level is below the requirement; Refresh never recolours this
		// label.
		levelLimitText.color = !CanLevel() ? Color.red : Color.green;
		Refresh();
	}

	public void Refresh()
	{
		// The lock follows only the unlock stage, independent of the level check.
		lockObject.SetActive(!Global.Instance.CanEnterStage(gameModeInfo.unlockStageId));

		clearedMark.SetActive( Global.Instance.GetStageTotalClearCount(gameModeId) > 0);

		// The enabled look needs both a game-mode day and enough level.
		if ( Utils.IsGameModeDay() && CanLevel() )
		{
			stageNameText.color = StageInfoPanel.k_EnableTextColor;
			stageTitleBarImage.color = Color.white;
			stageLineImage.sprite = stageLineSprite;
		}
		else
		{
			stageNameText.color = StageInfoPanel.k_DisableTextColor;
			stageTitleBarImage.color = StageInfoPanel.k_DisableTextColor;
			stageLineImage.sprite = stageLineDisabletSprite;
		}
	}

	bool CanLevel()
	{
		return (int)Global.Instance.level >= gameModeInfo.unlockStageLevel;
	}

	/// <summary>
	/// If the last stage was cleared, a paid reset is offered; otherwise, if this mode's own id was
	/// cleared, a notice shows; otherwise the entry popup opens. The click sound plays in every
	/// case.
	/// </summary>
	public void OnButtonClicked()
	{
		string lastGameModeStageId = GameData.Instance.GetLastGameModeStageId(gameModeId);
		int clearCount = Global.Instance.GetStageTotalClearCount(lastGameModeStageId);

		if (clearCount > 0)
		{
			//이전에 도전하여 강제로 던전을 리셋시켜야한다.
			int resourcesViewPrice = GameData.Instance.m_etcInfo.goldToResetGameModeStage;
			string popupMessageString = string.Format(GameData.Instance.texts["GameMode_ResetClear"], resourcesViewPrice.ToString("#,##0"));
			SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperNormalPopup(popupMessageString, false, ResetClearedGameModes);

		}
		else
		{
			clearCount = Global.Instance.GetStageTotalClearCount(gameModeId);

			if(clearCount > 0)
			{
				SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperNormalPopup(GameData.Instance.texts["GameMode_AlreadyClear"], true);
			}
			else
			{
				SceneSingleton<MainMenuPopupManager>.Instance.ShowGameModeEnterPopup(gameModeId);
			}
		}

		SoundManager.Instance.PlaySteadyEffect(clickClip);
	}

}
