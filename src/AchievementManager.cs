/*
 * Tracks which achievements are open, completed and confirmed, rebuilding these lists from the
 * achievement table in GameData and the saved state held by Global. ResetList sorts every
 * achievement: completed ones go into the completed or confirmed list by saved state, and the rest
 * are tested by CheckOpen, which also maps each open achievement's completeConditionValue_2 to its
 * id. CheckComplete uses that map to route a gameplay event to one achievement and applies
 * per-type thresholds. CheckCompleteCount then compares the logged count with the goal, and
 * Complete saves, notifies and rebuilds the lists. ReceiveReward pays a Completed achievement,
 * marks it confirmed and rebuilds again.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

public class AchievementManager {
    public enum State { Completed, Confirmed }

    private static AchievementManager _instance;
    /// <summary>
    /// Created on first read; there is no locking around the null check.
    /// </summary>
    public static AchievementManager Instance {
        get{
            if(_instance == null) _instance = new AchievementManager();
            return _instance;
        }
    }

    /// <summary>
    /// Stops repeated Init calls from rebuilding the lists. ResetList itself can still be called
    /// directly at any time.
    /// </summary>
    private bool initialized = false;

	private List<string> openedAchievementIdList = new List<string>();
    private List<string> completedAchievementIdList = new List<string>();
	private List<string> confirmedAchievementIdList = new List<string>();
    /// <summary>
    /// Keyed by completeConditionValue_2. The first open achievement found for a key keeps it.
    /// After a rebuild, a completed achievement no longer passes through CheckOpen, so the next
    /// open one with the same key takes it over.
    /// </summary>
    private Dictionary<string,string> completeTypeToAchievementId = new Dictionary<string, string>();
    /// <summary>
    /// Holds achievements with the GetSchematic condition that were not open yet, so
    /// LateCheckAndAddOpenedList can retest them without a full rebuild.
    /// </summary>
    private List<string> openTypeGetSchematicList = new List<string>();


    public void Init() {
        if(initialized) return;
        initialized = true;
        ResetList();    // OpenedList, CompletedList 초기화
    }

    /// <summary>
    /// Clears everything and rebuilds from scratch. Complete and ReceiveReward both call this after
    /// changing saved state, so the lists always follow Global.
    /// </summary>
    public void ResetList() {
        openedAchievementIdList.Clear();
        completedAchievementIdList.Clear();
        confirmedAchievementIdList.Clear();
        completeTypeToAchievementId.Clear();
        openTypeGetSchematicList.Clear();

		foreach(var pair in GameData.Instance.m_dicAchievement) {
            var achievementId = pair.Key;

			if(IsCompleted(achievementId)) {
				if(GetCompleteState(achievementId) == State.Completed)
					AddCompletedList(achievementId);
				else if(GetCompleteState(achievementId) == State.Confirmed)
					AddConfirmedList(achievementId);
			} else {
				// CheckOpen has side effects: an open result also registers the key mapping and a
				// new mark.
				if(CheckOpen(achievementId)) {
                    AddOpenedList(achievementId);
				} else if(pair.Value.completeConditionType == "GetSchematic") {
                    AddOpenTypeGetSchematicList(achievementId);
				}
			}
		}
        // Persists the new marks added by CheckOpen during the pass. The menu is refreshed only if
        // a MainMenuManager exists.
        NewMarkManager.Instance.SaveNewAchievementOpens();
        if(MainMenuManager.hasInstance) {
			MainMenuManager.Instance.RefreshAchievementMark();
        }
    }

    /// <summary>
    /// Retests only the held GetSchematic entries, for example after an item is gained. Opened
    /// entries are not removed from the held list, and the Contains check in AddOpenedList keeps
    /// the opened list free of duplicates.
    /// </summary>
    public void LateCheckAndAddOpenedList() {
        for(int i = 0; i < openTypeGetSchematicList.Count; ++i) {
            if(CheckOpen(openTypeGetSchematicList[i])) {
                AddOpenedList(openTypeGetSchematicList[i]);
            }
        }
        NewMarkManager.Instance.SaveNewAchievementOpens();
        if(MainMenuManager.hasInstance) {
			MainMenuManager.Instance.RefreshAchievementMark();
        }
    }


    private bool IsCompleted(string achievementId) {
        return Global.Instance.ContainsAchievement(achievementId);
    }
    private bool CheckOpen(string achievementId) {
        bool open = false;
        var value = GameData.Instance.m_dicAchievement[achievementId];
        // A condition type not listed here leaves the achievement closed.
        switch(value.completeConditionType) {
            case "Opened": open = true; break;
            case "PrevCompleted": {
                if(IsCompleted(value.completeConditionValue)) open = true;
            } break;
            case "PrevConfirmed": {
                // Both checks are needed: the referenced achievement must be completed and its
                // reward already claimed.
                if(IsCompleted(value.completeConditionValue) && GetCompleteState(value.completeConditionValue) == State.Confirmed) open = true;
            } break;
            case "GetSchematic": {
                if(Global.Instance.ContainsItem(value.completeConditionValue)) open = true;
            } break;
        }
        if(open == true) {
            if(!completeTypeToAchievementId.ContainsKey(value.completeConditionValue_2)) {
                completeTypeToAchievementId.Add(value.completeConditionValue_2, achievementId);
            }

            NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.AchievementOpen, achievementId);
        }
        return open;
    }
    /// <summary>
    /// Adding an id that is already present does nothing; the Contains check is a linear scan.
    /// </summary>
    private void AddOpenedList(string achievementId) {
        if(openedAchievementIdList.Contains(achievementId)) return;
		openedAchievementIdList.Add(achievementId);
    }
    /// <summary>
    /// Returns the live list, not a copy, so its contents change on the next rebuild.
    /// </summary>
    public List<string> GetOpenedList() {
        return openedAchievementIdList;
    }
    private void AddCompletedList(string achievementId) {
        if(completedAchievementIdList.Contains(achievementId)) return;
		completedAchievementIdList.Add(achievementId);
    }
    public List<string> GetCompletedList() {
        return completedAchievementIdList;
    }
    private void AddConfirmedList(string achievementId) {
        if(confirmedAchievementIdList.Contains(achievementId)) return;
        confirmedAchievementIdList.Add(achievementId);
    }
    private void AddOpenTypeGetSchematicList(string achievementId) {
        if(openTypeGetSchematicList.Contains(achievementId)) return;
        openTypeGetSchematicList.Add(achievementId);
    }
    public List<string> GetConfirmedList() {
        return confirmedAchievementIdList;
    }



    /// <summary>
    /// Progress is the global log count for the achievement's log type, so achievements sharing one
    /// completeConditionValue_2 show the same number.
    /// </summary>
    public int GetProgress(string achievementId) {
        return Global.Instance.GetLogCount(GameData.Instance.m_dicAchievement[achievementId].completeConditionValue_2);
    }
    public int GetGoal(string achievementId) {
        return GameData.Instance.m_dicAchievement[achievementId].starCount;
    }

    /// <summary>
    /// Only the single achievement mapped to completeType is checked. A type with no open
    /// achievement returns at once.
    /// </summary>
    public void CheckComplete(string completeType, string extra) {
        if(!completeTypeToAchievementId.ContainsKey(completeType)) return;

        string achievement_id = completeTypeToAchievementId[completeType];
        // stageNum serves as the threshold here, and each case reads it in its own unit.
        int counter = GameData.Instance.m_dicAchievement[achievement_id].stageNum;
        // An empty extra selects the type-specific checks below. A non-empty extra must match
        // subCondition exactly.
        if(extra == string.Empty) {
            switch(completeType) {
                case "DieQuickly": {
                    if(Singleton<StageScoreManager>.Instance.GetPlayTimeToFloor() <= counter) {
                        CheckCompleteCount(achievement_id);
                    }
                } break;
                case "StayLongTime": {
                    // The counter is scaled by 60 here, so a stageNum of 5 needs a play-time value
                    // of at least 300.
                    if(Singleton<StageScoreManager>.Instance.GetPlayTimeToFloor() >= counter*60) {
                        CheckCompleteCount(achievement_id);
                    }
                } break;
                case "AttackQuickly": {
                    if(Singleton<StageScoreManager>.Instance.GetPlayTimeToFloor() <= counter) {
                        CheckCompleteCount(achievement_id);
                    }
                } break;
                case "RetryReviveInStage": {
                    // Revives in this run are added to stage retries: 2 revives plus 1 retry meets
                    // a stageNum of 3.
                    if(Singleton<StageScoreManager>.Instance.GetReviveCount() + StageManager.Instance.retryCount >= counter) {
                        CheckCompleteCount(achievement_id);
                    }
                } break;
                case "DieInStage": {
                    // Deaths are summed under the end-stage id that GameData maps the current
                    // stage to.
                    var key = GameData.Instance.FindEndStageId(Global.Instance.stageId);
                    if(Global.Instance.GetStageTotalDeath(key) >= counter) {
                        CheckCompleteCount(achievement_id);
                    }
                } break;
                case "IgnoreItem": {
                    if(ItemManager.Instance.GetRemainedItemCount() >= counter) {
                        CheckCompleteCount(achievement_id);
                    }
                } break;
                case "IgnoreRare": {
                    if(ItemManager.Instance.GetRemainedSchematicCount() >= counter) {
                        CheckCompleteCount(achievement_id);
                    }
                } break;
                // Types without their own case skip the threshold and go straight to the count
                // check.
                default: CheckCompleteCount(achievement_id); break;
            }
        } else { // extra != empty
            if(extra == GameData.Instance.m_dicAchievement[achievement_id].subCondition) {
                CheckCompleteCount(achievement_id);
            }
        }
    }

    /// <summary>
    /// Even after a threshold passes, completion still needs the log count to reach starCount. For
    /// example, a log count of 9 against a starCount of 10 does nothing.
    /// </summary>
    void CheckCompleteCount(string achievementId) {
        if(string.IsNullOrEmpty(achievementId)) return;
        var value = GameData.Instance.m_dicAchievement[achievementId];
        if(Global.Instance.GetLogCount(value.completeConditionValue_2) >= value.starCount) {
            Complete(achievementId);
        }
    }

    /// <summary>
    /// Records and saves the completion first, then unlocks it on the platform only while the game
    /// service is connected. Next it shows the alarm and the new mark. The rebuild then drops this
    /// achievement from the opened list and frees its key for the next one.
    /// </summary>
    private void Complete(string achievementId) {
        Global.Instance.CompleteAchievement(achievementId);
        Global.Instance.SaveAchievements();
        if(NativeManager.Instance.IsGameServiceConnected()) {
            NativeManager.Instance.UnlockAchievement(achievementId);
        }
        GlobalUi.Instance.achievementAlarmPanel.ShowAlarm(achievementId);
        NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.AchievementComplete, achievementId, true);
        ResetList();
        
        // The Achievement log is raised after the rebuild; no completion check is run for it here.
        Global.Instance.IncreaseLog("Achievement", 1);
    }

    /// <summary>
    /// Returns the same value as GetProgress.
    /// </summary>
    public int GetMaxProgressFromLogType(string achievementId) {
        return Global.Instance.GetLogCount(GameData.Instance.m_dicAchievement[achievementId].completeConditionValue_2);
    }  
    
    private State GetCompleteState(string achievementId) {
        return Global.Instance.GetAchievementState(achievementId);
    }

    public void ReceiveReward(string achievementId) {
		// Only the Completed state pays. A Confirmed achievement returns here, so a second claim
		// pays nothing.
		if(GetCompleteState(achievementId) != State.Completed) return;

        var achievementInfo = GameData.Instance.m_dicAchievement[achievementId];
		// Reward ids other than Gold and PlatinumCoin pay nothing, but the achievement is still
		// confirmed below.
		if(achievementInfo.rewardItemId == "Gold") {
            Global.Instance.IncreaseTotalGold((ObscuredInt)achievementInfo.reward);
			Global.Instance.SaveResources();
            GlobalUi.Instance.spectrum.EconomySourceEvent(
                "achievement", "claim_achievement", achievementId,
                "gold", achievementInfo.reward, (int)Global.Instance.totalGold);
		} else if(achievementInfo.rewardItemId == "PlatinumCoin") {
            Global.Instance.IncreasePlatinumCoin((ObscuredInt)achievementInfo.reward);
			Global.Instance.SaveResources();
            // The reported free coin balance is the platinum coin total minus the cash coin total.
            GlobalUi.Instance.spectrum.EconomySourceEvent(
                "achievement", "claim_achievement", achievementId,
                "blue_coin_free", achievementInfo.reward, (int)Global.Instance.platinumCoin - (int)Global.Instance.cashCoin);
		}

		Global.Instance.ConfirmAchievement(achievementId);
        Global.Instance.SaveAchievements();

        // The rebuild must run before the check below. A next achievement with the PrevConfirmed
        // condition only becomes open once this confirmation is visible.
        ResetList();

        if(!string.IsNullOrEmpty(achievementInfo.nextAchievementId) && openedAchievementIdList.Contains(achievementInfo.nextAchievementId)) {
            // The next achievement, once open and not yet completed, may already have enough
            // logged count from earlier play, so it is checked at once instead of waiting for a
            // new event.
            CheckCompleteCount(achievementInfo.nextAchievementId);
        }
    }
    
    /// <summary>
    /// When subCondition names an item, the title text is used as a format string, with the item's
    /// text filled in as the first argument. Otherwise the plain title is returned.
    /// </summary>
    public string GetName(string achievementId) {
		string name = string.Empty;
        var value = GameData.Instance.m_dicAchievement[achievementId];
        var key = GameData.Instance.texts[value.titleTextId];
        if(GameData.Instance.items.ContainsKey(value.subCondition)) {
            string itemName = GameData.Instance.texts[
                GameData.Instance.items[value.subCondition].name];
            name = string.Format(key, itemName);
        } else {
            name = GameData.Instance.texts[value.titleTextId];
        }
		return name;
    }

    /// <summary>
    /// The format arguments are chosen in this order: UseWeapon log types get the weapon name and
    /// starCount, otherwise a positive stageNum is used, otherwise a positive starCount. For
    /// example, a stageNum of 0 and a starCount of 5 fill the first argument with 5.
    /// </summary>
    public string GetDescription(string achievementId) {
		var achievementInfo = GameData.Instance.m_dicAchievement[achievementId];
		var key = GameData.Instance.texts[achievementInfo.descriptionTextId];
        string desc = key;
        if(achievementInfo.completeConditionValue_2.Contains("UseWeapon")) {
            string weaponName = GameData.Instance.texts[
                GameData.Instance.items[achievementInfo.subCondition].name];
			// SelectPostPosition is applied only in the weapon case.
			desc = Utils.SelectPostPosition(
                string.Format(key,
                    weaponName, achievementInfo.starCount));
        } else if(achievementInfo.stageNum > 0) {
			desc = string.Format(key, achievementInfo.stageNum);
        } else if(achievementInfo.starCount > 0) {
			desc = string.Format(key, achievementInfo.starCount);
		}
  
		return desc;
    }



    /// <summary>
    /// Logs the opened list and the saved achievements from Global as JSON.
    /// </summary>
    public void Print() {
        Debug.Log("Opened Achievement: " + JsonConvert.SerializeObject(GetOpenedList()));
        Debug.Log("Completed Achievement: " + JsonConvert.SerializeObject(Global.Instance.GetAchievements()));
    }
}
