/*
 * Lists every game mode and shows whether the weekly event window is open. On the first enable it
 * builds one GameModeInfoPanel per m_dicGameMode entry under gameModeListTransform. It then either
 * starts a first-visit dialogue or, after a won game-mode stage, shows a clear popup. Update
 * checks Utils.IsGameModeDay once per infoTextRefreshInterval. The header switches between
 * countdown and closed styling only when openState changes, and each entry is refreshed then.
 * While open, the countdown text is rewritten each tick.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModePanel : MonoBehaviour
{
	public Text remainTimeText;
	public Text noEventTimeText;
	public Image upperBarBg;
	public RectTransform rotoersChapterBar;

	public GameObject gameModeInfoObject;
	public RectTransform gameModeListTransform;

	public float infoTextRefreshInterval = 1.0f;
	GameModeInfoPanel[] gameModeInfoPanelArray;
	float infoTextRefreshTimer;

	enum OpenState
	{
		NoCheck = 0,
		Open = 1,
		Close = 2,
	}

	/// <summary>
	/// Starts at NoCheck, so the first tick always applies Open or Close styling.
	/// </summary>
	OpenState openState;

	void OnEnable()
	{
		LoadGameModeInfo();

		// Priming the timer to a full interval makes the direct Update call check immediately
		// instead of one interval later.
		infoTextRefreshTimer = infoTextRefreshInterval;
		Update();
	}

	void OnFinishMenuDialogue()
	{
		Global.Instance.SetOldMenuDialogueForce("FirstEnterGameMode");
	}

	public void RefreshOpenState()
	{
		// Nothing to refresh until LoadGameModeInfo has built the list.
		if (gameModeInfoPanelArray == null)
			return;
		
		for(int i=0; i<gameModeInfoPanelArray.Length; i++)
		{
			gameModeInfoPanelArray[i].Refresh();
		}
	}

	void LoadGameModeInfo()
	{
		// Runs only once per component, so later enables reuse the entries and skip the dialogue
		// and clear popups below.
		if(gameModeInfoPanelArray == null)
		{
			var enumerator = GameData.Instance.m_dicGameMode.GetEnumerator();
			gameModeInfoPanelArray = new GameModeInfoPanel[GameData.Instance.m_dicGameMode.Count];

			int index=0;
			while(enumerator.MoveNext())
			{
				GameObject tempGameModeInfoObject = (GameObject)Instantiate(gameModeInfoObject);
				GameModeInfoPanel gameModeInfoPanel = tempGameModeInfoObject.GetComponent<GameModeInfoPanel>();
				
				tempGameModeInfoObject.transform.SetParent(gameModeListTransform);

				gameModeInfoPanelArray[index++] = gameModeInfoPanel;
				gameModeInfoPanel.Init(enumerator.Current.Key, enumerator.Current.Value);
			}

			rotoersChapterBar.SetSiblingIndex(4);

			if (!Global.Instance.ContainOldMenuDialogue("FirstEnterGameMode"))
			{
				SceneSingleton<MainMenuManager>.Instance.communicationPanel.StartMenuDialogue("FirstEnterGameMode", OnFinishMenuDialogue);
			}
			else
			{
				// Needs a won battle on a stage that is a game mode and has been cleared; an empty
				// nextStageID marks the chain's last stage and picks the other text.
				if(Global.Instance.isLastStageVictory
				   && GameData.Instance.m_dicGameMode.ContainsKey(Global.Instance.stageId)
				   && Global.Instance.GetStageTotalClearCount(Global.Instance.stageId) > 0)
				{
					if(string.IsNullOrEmpty(GameData.Instance.m_dicGameMode[Global.Instance.stageId].nextStageID))
					{
						SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperGoldIncreasePopup(GameData.Instance.texts["GameMode_LastStageClear"], 3.5f);
					}
					else
					{
						SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperGoldIncreasePopup(GameData.Instance.texts["GameMode_StageClear"], 3.5f);
					}
				}
			}
		}
	}

		
	void Update()
	{
		infoTextRefreshTimer += Time.deltaTime;

		if(infoTextRefreshTimer >= infoTextRefreshInterval)
		{
			if(Utils.IsGameModeDay())
			{
				if (openState != OpenState.Open)
				{
					openState = OpenState.Open;

					remainTimeText.gameObject.SetActive(true);
					noEventTimeText.gameObject.SetActive(false);
					upperBarBg.color = Color.white;

					RefreshOpenState();
				}

				SetRemainEventTimeString();
			}
			else
			{
				if (openState != OpenState.Close)
				{
					openState = OpenState.Close;

					remainTimeText.gameObject.SetActive(false);
					noEventTimeText.gameObject.SetActive(true);
					upperBarBg.color = Color.red;

					RefreshOpenState();
				}
			}

			// Subtracting keeps the overshoot: timer 1.03 with interval 1.0 leaves 0.03.
			infoTextRefreshTimer -= infoTextRefreshInterval;
		}
	}

	/// <summary>
	/// Counts down to midnight at the start of the next Monday, with DayOfWeek running from Sunday
	/// 0 to Saturday 6. On Saturday (6), addDays becomes 8, so endDateTime is now plus 2 days.
	/// Adding whole days keeps the time of day, so subtracting it leaves the span to that midnight:
	/// Saturday 18:00 gives 30:00:00. On a Monday the target is the following Monday.
	/// </summary>
	void SetRemainEventTimeString()
	{
		System.DateTime now = UnbiasedTime.Instance.Now();

		int day_of_week = (int)now.DayOfWeek;
	
		int addDays = 1;
		if (addDays <= day_of_week)
			addDays += 7;

		
		System.DateTime endDateTime = now.AddDays (addDays - day_of_week);

		System.TimeSpan reaminTime = endDateTime - now - endDateTime.TimeOfDay;

		remainTimeText.text = Utils.TimeSpanToStringHHMMSS(reaminTime);
	}

}
