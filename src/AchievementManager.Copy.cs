/*
 * Tracks which achievements are open, completed and confirmed, rebuilding all three lists from
 * GameData's achievement table and the player's saved state in Global. ResetList must run before
 * CheckComplete is useful, because it also fills the map from each CompleteType to the one open
 * achievement counted for it. When game code reports progress through CheckComplete, the mapped
 * achievement completes once its logged count reaches its goal. Complete then saves, notifies the
 * platform and UI, and calls ResetList again so the next achievement of that type takes over.
 * ReceiveReward turns a completed achievement into a confirmed one.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class AchievementManager
{
    private static AchievementManager _instance;
    /// <summary>
    /// Set to true whenever AddCompletedList actually adds a new id.
    /// </summary>
    private bool _completedAchievementListChanged;
    private List<string> _openedList = new List<string>();
    private List<string> _completedList = new List<string>();
    private List<string> _confirmedList = new List<string>();
    /// <summary>
    /// Maps a CompleteType to the id of the open, not yet completed achievement that CheckComplete
    /// tests for that type.
    /// </summary>
    private Dictionary<string, string> _completeTypesOfAchievements = new Dictionary<string, string>();
    /// <summary>
    /// Uncompleted achievements whose OpenType is GetSchematic, kept so LateCheckAndAddOpenedList
    /// can recheck them once schematics are gained.
    /// </summary>
    private List<string> _openTypeGetSchematicAchievements = new List<string>();

    public static AchievementManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AchievementManager();
            }

            return _instance;
        }
    }

    public void ResetList()
    {
        // Clearing first lets ResetList be called again after each completion, and drops map
        // entries for types whose achievement has since completed.
        _openedList.Clear();
        _completedList.Clear();
        _confirmedList.Clear();
        _completeTypesOfAchievements.Clear();
        _openTypeGetSchematicAchievements.Clear();

        foreach (var achievementId in GameData.Instance.m_dicAchievement.Keys)
        {
            if (IsCompleted(achievementId))
            {
                AddCompletedList (achievementId);
                if (Global.Instance.IsAchievementConfirmed(achievementId))
                {
                    AddConfirmedList(achievementId);
                }
            }
            else
            {
                if (CheckOpen(achievementId))
                {
                    AddOpenedList(achievementId);
                    // Keyed by CompleteType: only an open achievement is checked by CheckComplete,
                    // one for each type (the one visited last).
                    _completeTypesOfAchievements[GameData.Instance.m_dicAchievement[achievementId].CompleteType] = achievementId;
                }
                // An achievement whose logged count already meets its goal, e.g. progress 12
                // against Count 10, lands in the completed list even though Global has not
                // recorded it, and even if it is not open.
                if (GetProgress(achievementId) >= GetGoal(achievementId))
                {
                    AddCompletedList(achievementId);
                }

                if (GameData.Instance.m_dicAchievement[achievementId].OpenType == "GetSchematic")
                {
                    AddOpenTypeGetSchematicList(achievementId);
                }
            }
        }
    }

    /// <summary>
    /// Only adds to the opened list, not to the CompleteType map, so CheckComplete ignores these
    /// ids until the next ResetList.
    /// </summary>
    public void LateCheckAndAddOpenedList()
    {
        foreach (var achievementId in _openTypeGetSchematicAchievements)
        {
            var isOpened = CheckOpen(achievementId);
            if (isOpened)
            {
                AddOpenedList(achievementId);
            }
        }
    }

    private bool CheckOpen(string achievementId)
    {
        var isOpened = false;
        var info = GameData.Instance.m_dicAchievement[achievementId];
        // An OpenType matching none of the cases leaves the achievement closed.
        switch (info.OpenType)
        {
            case "Opened":
                isOpened = true;
                break;
            
            case "PrevCompleted":
                isOpened = Global.Instance.ContainsAchievement(info.PrevAchievementID);
                break;
            
            case "PrevConfirmed":
                isOpened = Global.Instance.IsAchievementConfirmed(info.PrevAchievementID);
                break;
            
            case "GetSchematic":
                // uint.Parse throws if OpenValue is not a plain unsigned number.
                isOpened = Global.Instance.ContainsSchematic(uint.Parse(info.OpenValue));
                break;
        }

        return isOpened;
    }
    
    private void AddCompletedList(string achievementId)
    {
        // The Contains guard makes the loop body run at most once, so the list holds no
        // duplicates; the other Add methods follow the same pattern.
        while (!_completedList.Contains(achievementId))
        {
            _completedAchievementListChanged = true;
            _completedList.Add(achievementId);
        }
    }

    /// <summary>
    /// Returns the live list, so a later ResetList clears and refills what callers hold.
    /// </summary>
    public List<string> GetOpenedList()
    {
        return _openedList;
    }

    private void AddOpenedList(string achievementId)
    {
        while (!_openedList.Contains(achievementId))
        {
            _openedList.Add(achievementId);
        }
    }

    private void AddOpenTypeGetSchematicList(string achievementId)
    {
        while (!_openTypeGetSchematicAchievements.Contains(achievementId))
        {
            _openTypeGetSchematicAchievements.Add(achievementId);
        }
    }

    public List<string> GetConfirmedList()
    {
        return _confirmedList;
    }

    public List<string> GetCompletedList()
    {
        return _completedList;
    }

    private void AddConfirmedList(string achievementId)
    {
        while (!_confirmedList.Contains(achievementId))
        {
            _confirmedList.Add(achievementId);
        }
    }

    private bool IsCompleted(string achievementId)
    {
        return Global.Instance.ContainsAchievement(achievementId);
    }

    public int GetProgress(string achievementId)
    {
        // Progress is shared per CompleteType: every achievement of the same type reads the same
        // log count.
        return Global.Instance.GetLogCount(GameData.Instance.m_dicAchievement[achievementId].CompleteType);
    }

    public int GetGoal(string achievementId)
    {
        return GameData.Instance.m_dicAchievement[achievementId].Count;
    }

    /// <summary>
    /// Only the achievement registered for completeType by ResetList is tested; a type with no open
    /// achievement does nothing.
    /// </summary>
    public void CheckComplete(string completeType, string extra)
    {
        if (_completeTypesOfAchievements.ContainsKey(completeType))
        {
            CheckCompleteCount(_completeTypesOfAchievements[completeType]);
        }
    }

    private void CheckCompleteCount(string achievementId)
    {
        if (string.IsNullOrEmpty(achievementId))
        {
            return;
        }

        // E.g. a log count of 7 against Count 10 returns here; at 10 or more the achievement
        // completes.
        if (GetProgress(achievementId) < GetGoal(achievementId))
        {
            return;
        }

        Complete (achievementId);
    }

    private void Complete(string achievementId)
    {
        // Recording in Global first lets the ResetList below see the id as completed and move it
        // out of the opened list and type map.
        Global.Instance.CompleteAchievement(achievementId);
        Global.Instance.SaveAchievements();
        
        if (NativeManager.Instance.IsGameServiceConnected())
        {
            NativeManager.Instance.UnlockAchievement(achievementId);
        }
        
        GlobalUi.Instance.achievementAlarmPanel.ShowAlarm(achievementId);
        NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.AchievementCompleteItem, achievementId);

        ResetList();

        // Logged under the Achievement type, which GetProgress reads for achievements whose
        // CompleteType is Achievement.
        Global.Instance.IncreaseLog("Achievement", 1);
    }

    /// <summary>
    /// Returns the localized format as is unless OpenValue names a weapon; then the format gets the
    /// weapon's first info name as {0}.
    /// </summary>
    public string GetName(string achievementId)
    {
        var desc = string.Empty;
        var info = GameData.Instance.m_dicAchievement[achievementId];
        var format = GameData.Instance.texts[info.ID];
        if (GameData.Instance.m_dicWeapon.ContainsKey(info.OpenValue))
        {
            var weaponName = GameData.Instance.texts[GameData.Instance.m_dicWeapon[info.OpenValue].Infos[0].ID];
            desc = string.Format(format, weaponName);
        }
        else
        {
            desc = format;
        }

        return desc;
    }

    public string GetDescription(string achievementId)
    {
        var info = GameData.Instance.m_dicAchievement[achievementId];
        var desc = GameData.Instance.texts[info.Description];
        // Only UseWeapon types are formatted, with the weapon name as {0} and the goal count as
        // {1}.
        if (info.CompleteType.Contains("UseWeapon"))
        {
            var weaponName = GameData.Instance.texts[GameData.Instance.m_dicWeapon[info.OpenValue].Infos[0].ID];
            desc = Utils.SelectPostPosition(string.Format(desc, weaponName, info.Count));
        }

        return desc;
    }

    private State GetCompleteState(string achievementId)
    {
        return Global.Instance.GetAchievementState(achievementId);
    }

    public void ReceiveReward(string achievementId)
    {
        // Repeats while Global still reports State.Completed for the id; any other state does
        // nothing.
        while (GetCompleteState(achievementId) == State.Completed)
        {
            Global.Instance.ConfirmAchievement(achievementId);
            Global.Instance.SaveAchievements();
            GlobalUi.Instance.achievementAlarmPanel.ShowAlarm(achievementId);
            NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.AchievementConfirmItem, achievementId);
        }
    }

    public void Print()
    {
        // Dumps the opened list and Global's recorded achievements as JSON for debugging.
        Debug.Log("Opened Achievement: " + Newtonsoft.Json.JsonConvert.SerializeObject(GetOpenedList()));
        Debug.Log("Completed Achievement: " + Newtonsoft.Json.JsonConvert.SerializeObject(Global.Instance.GetAchievements()));
    }
}
