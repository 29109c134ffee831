/*
 * Keeps the player's saved progress inside Global and the rules for changing it. This covers
 * weapon upgrade marks, achievements, menu dialogues, per-stage and bonus-stage statistics,
 * chapters, the rotating shop schematic offer, sale-pack visibility, mandatory radio dialogues,
 * purchase transaction ids and the handlers that react to detected cheating. State lives in
 * Global's dictionaries and lists and in resourceSaveData. Lookups on stages and bonus stages
 * create empty records on demand. Menu dialogues, resources, helmets and the radio list are saved
 * as soon as they change, while stage, chapter, achievement, schematic-offer and transaction
 * changes are only made in memory here. The UI is told about changes through NewMarkManager marks
 * and main-menu refresh calls.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class Global
{
    public enum Difficulty
    {
        Normal,
        Hard
    }

    public enum FunnelStep
    {
        None,
        FtueStart,
        CutScene,
        TutorialStart,
        TutorialEnd,
        MainMenu,
        FtueEnd
    }

    public enum NewState
    {
        New,
        Old
    }

    public enum OpenState
    {
        Closed,
        Open
    }

    public enum RateUs
    {
        None,
        Rated,
        Remind,
        Declined
    }

    /// <summary>
    /// Weapons in the Developing state are skipped by both upgrade-mark sweeps below, so their
    /// marks are left exactly as they are.
    /// </summary>
    public enum WeaponState
    {
        Closed,
        Developing,
        Open
    }

    /// <summary>
    /// Clears the upgrade mark on every weapon that is not Developing. It passes false so each
    /// removal is not saved one by one, then saves both mark lists once, and only if at least one
    /// removal reported success.
    /// </summary>
    public void RemoveAllWeaponUpgradeMarks()
    {
        int removedCount = 0;
        Dictionary<string, WeaponSaveData>.Enumerator enumerator = weapons.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<string, WeaponSaveData> pair = enumerator.Current;
            if (pair.Value.state == WeaponState.Developing)
            {
                continue;
            }
            if (RemoveWeaponUpgradeMark(pair.Key, false))
            {
                ++removedCount;
            }
        }
        if (removedCount > 0)
        {
            NewMarkManager.Instance.SaveNewPrimaryWeaponUpgrades();
            NewMarkManager.Instance.SaveNewSecondaryWeaponUpgrades();
        }
    }

    /// <summary>
    /// Adds or removes a weapon's upgrade mark depending on whether CanDevelopWeapon allows its
    /// next upgrade. isSave is [Optional], so a caller that leaves it out passes false. Any
    /// weaponType other than "Primary" goes to the secondary list. The weapon id must exist in
    /// GameData.m_dicWeapon, or the indexer throws.
    /// </summary>
    public void UpdateWeaponUpgradeMark(string weaponId, [Optional] bool isSave)
    {
        WeaponInfo weaponInfo = GameData.Instance.m_dicWeapon[weaponId];
        WeaponSaveData weaponSaveData = GetWeapon(weaponId);
        if (CanDevelopWeapon(weaponInfo, weaponId, (int)weaponSaveData.nextUpgradeCount))
        {
            // This only records the tutorial-style dialogue the first time, because
            // AddNewMenuDialogue ignores start points it already holds.
            AddNewMenuDialogue("FirstUpgradeWeapon");
            if (weaponInfo.weaponType == "Primary")
            {
                NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.PrimaryWeaponUpgrade, weaponId, isSave);
            }
            else
            {
                NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.SecondaryWeaponUpgrade, weaponId, isSave);
            }
        }
        else if (weaponInfo.weaponType == "Primary")
        {
            NewMarkManager.Instance.RemovePrimaryWeaponUpgrade(weaponId, isSave);
        }
        else
        {
            NewMarkManager.Instance.RemoveSecondaryWeaponUpgrade(weaponId, isSave);
        }
    }

    /// <summary>
    /// Re-checks the marks of all weapons that are not Developing without saving each one, then
    /// saves both mark lists once. Unlike the removal sweep, it saves even when nothing changed.
    /// </summary>
    public void UpdateAllWeaponUpgradeMarks()
    {
        Dictionary<string, WeaponSaveData>.Enumerator enumerator = weapons.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<string, WeaponSaveData> pair = enumerator.Current;
            if (pair.Value.state == WeaponState.Developing)
            {
                continue;
            }
            UpdateWeaponUpgradeMark(pair.Key, false);
        }
        NewMarkManager.Instance.SaveNewPrimaryWeaponUpgrades();
        NewMarkManager.Instance.SaveNewSecondaryWeaponUpgrades();
    }

    public bool ContainAchievement(string achievementId)
    {
        return achievements.ContainsKey(achievementId);
    }

    /// <summary>
    /// Records the achievement as Completed only on its first report. A repeat call keeps the
    /// existing entry, so an already Confirmed achievement is never pushed back to Completed.
    /// </summary>
    public void CompleteAchievement(string achievementId)
    {
        if (achievements.ContainsKey(achievementId))
        {
            return;
        }
        achievements.Add(achievementId, new AchievementSaveData(AchievementManager.State.Completed));
    }

    /// <summary>
    /// Moves an achievement that is already recorded to Confirmed. An unknown id is ignored instead
    /// of being added.
    /// </summary>
    public void ConfirmAchievement(string achievementId)
    {
        if (!achievements.ContainsKey(achievementId))
        {
            return;
        }
        achievements[achievementId].achievementState = AchievementManager.State.Confirmed;
    }

    /// <summary>
    /// Unlike the other achievement methods, this one indexes directly, so an id that was never
    /// completed throws KeyNotFoundException.
    /// </summary>
    public AchievementManager.State GetAchievementState(string achievementId)
    {
        return achievements[achievementId].achievementState;
    }

    /// <summary>
    /// Returns the live dictionary itself, so any change a caller makes edits the saved progress.
    /// </summary>
    public Dictionary<string, AchievementSaveData> GetAchievements()
    {
        return achievements;
    }

    public int GetAchievementCount()
    {
        return achievements.Count;
    }

    /// <summary>
    /// Counts only Confirmed entries, so Completed but unconfirmed achievements are left out of
    /// this count while GetAchievementCount includes them.
    /// </summary>
    public int GetConfirmedAchievementCount()
    {
        int confirmedCount = 0;
        Dictionary<string, AchievementSaveData>.Enumerator enumerator = achievements.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.achievementState == AchievementManager.State.Confirmed)
            {
                ++confirmedCount;
            }
        }
        return confirmedCount;
    }

    /// <summary>
    /// Registers a start point as unseen and saves it at once. It returns false without saving if
    /// the start point is already recorded, whatever its state, or if GameData has no dialogue with
    /// that start point.
    /// </summary>
    public bool AddNewMenuDialogue(string startPoint)
    {
        if (ContainMenuDialogue(startPoint))
        {
            return false;
        }
        if (!GameData.Instance.m_dicMenuDialogue.ContainsKey(startPoint))
        {
            return false;
        }
        menuDialogues.Add(startPoint, new MenuDialogueSaveData(NewState.New));
        SaveMenuDialogues();
        return true;
    }

    /// <summary>
    /// Counts only entries still marked New. This is the upper bound for the index passed to
    /// GetNewMenuDialogue.
    /// </summary>
    public int GetNewMenuDialogueCount()
    {
        Dictionary<string, MenuDialogueSaveData>.Enumerator enumerator = menuDialogues.GetEnumerator();
        int newCount = 0;
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.newState == NewState.New)
            {
                ++newCount;
            }
        }
        return newCount;
    }

    /// <summary>
    /// Returns the index-th New entry, counting from zero in enumeration order and skipping Old
    /// entries. For example, with A Old, B New and C New, index 1 skips A, moves past B while index
    /// drops to 0, and returns C. An index outside the New entries gives an empty string.
    /// </summary>
    public string GetNewMenuDialogue(int index)
    {
        Dictionary<string, MenuDialogueSaveData>.Enumerator enumerator = menuDialogues.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<string, MenuDialogueSaveData> pair = enumerator.Current;
            if (pair.Value.newState == NewState.New)
            {
                if (index-- == 0)
                {
                    return enumerator.Current.Key;
                }
            }
        }
        return string.Empty;
    }

    public bool ContainMenuDialogue(string startPoint)
    {
        return menuDialogues.ContainsKey(startPoint);
    }

    /// <summary>
    /// A start point that was never recorded counts as not old, the same as one that is still New.
    /// </summary>
    public bool IsOldMenuDialogue(string startPoint)
    {
        if (!ContainMenuDialogue(startPoint))
        {
            return false;
        }
        if (menuDialogues[startPoint].newState == NewState.Old)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Saves only when an entry actually changes from New to Old. Unknown start points and entries
    /// that are already Old cause no write.
    /// </summary>
    public void SetOldMenuDialogue(string startPoint)
    {
        if (!ContainMenuDialogue(startPoint))
        {
            return;
        }
        if (menuDialogues[startPoint].newState == NewState.Old)
        {
            return;
        }
        menuDialogues[startPoint].newState = NewState.Old;
        SaveMenuDialogues();
    }

    /// <summary>
    /// Records a dialogue as already seen. If AddNewMenuDialogue refuses because GameData lacks the
    /// start point, SetOldMenuDialogue finds no entry and nothing is stored.
    /// </summary>
    public void AddOldMenuDialogue(string startPoint)
    {
        if (!ContainMenuDialogue(startPoint))
        {
            AddNewMenuDialogue(startPoint);
        }
        SetOldMenuDialogue(startPoint);
    }

    public bool ContainStage(string stageId)
    {
        return stages.ContainsKey(stageId);
    }

    public bool ContainWaltzStage()
    {
        return ContainStage("Waltz");
    }

    /// <summary>
    /// Creates an empty record for an unseen stage and stores it. Every stage getter below goes
    /// through this, so merely reading an unknown stage adds a key, and that key then counts in
    /// ContainStage and in the stage sweeps.
    /// </summary>
    public StageSaveData GetStageOrNew(string stageId)
    {
        if (!stages.ContainsKey(stageId))
        {
            stages[stageId] = new StageSaveData();
        }
        return stages[stageId];
    }

    /// <summary>
    /// A null or empty previous id means the stage has no prerequisite and counts as cleared. An
    /// unrecorded stage, or one cleared zero times, blocks it.
    /// </summary>
    public bool IsPrevStageCleared(string prevStageId)
    {
        if (string.IsNullOrEmpty(prevStageId))
        {
            return true;
        }
        if (!ContainStage(prevStageId))
        {
            return false;
        }
        return stages[prevStageId].totalClear > 0;
    }

    /// <summary>
    /// Adds one clear and accumulates the run distance and bomb count. The cartridge mark is
    /// checked before the increment, when totalClear is still 0, and the clear dialogue is checked
    /// after it, when totalClear is 1, so both fire only on the first clear. After
    /// ResetStageTotalClear, the next clear fires them again.
    /// </summary>
    public void AddStageClear(string stageId, float totalRun, int totalBomb)
    {
        StageSaveData stageSaveData = GetStageOrNew(stageId);
        if (stageId == "Sachika_V1" && stageSaveData.totalClear == 0)
        {
            NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.Catridge, "InfinitySachikaCartriegeName", true);
        }
        ++stageSaveData.totalClear;
        stageSaveData.totalRun = stageSaveData.totalRun + totalRun;
        stageSaveData.totalBombs = stageSaveData.totalBombs + totalBomb;
        if (stageSaveData.totalClear == 1)
        {
            AddNewMenuDialogue("ClearStage" + stageId);
        }
    }

    /// <summary>
    /// Records a failed attempt. Distance and bombs still add to the same totals that clears use.
    /// </summary>
    public void AddStageDeath(string stageId, float totalRun, int totalBomb)
    {
        StageSaveData stageSaveData = GetStageOrNew(stageId);
        ++stageSaveData.totalDeath;
        stageSaveData.totalRun = stageSaveData.totalRun + totalRun;
        stageSaveData.totalBombs = stageSaveData.totalBombs + totalBomb;
    }

    /// <summary>
    /// Lower is better. The stored time is replaced only when it is strictly greater, and true
    /// reports a new record. For example, stored 120 and new 95 stores 95 and returns true, while
    /// new 120 returns false.
    /// </summary>
    public bool UpdateStageClearTime(string stageId, int clearTime)
    {
        StageSaveData stageSaveData = GetStageOrNew(stageId);
        if (stageSaveData.clearTime > clearTime)
        {
            stageSaveData.clearTime = clearTime;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The "#,##0" format groups thousands without decimals, so 12345 becomes "12,345", using the
    /// current culture's group separator.
    /// </summary>
    public string GetStageTotalBombsText(string stageId)
    {
        return GetStageOrNew(stageId).totalBombs.ToString("#,##0");
    }

    public int GetStageClearTime(string stageId)
    {
        return GetStageOrNew(stageId).clearTime;
    }

    /// <summary>
    /// totalRun is rounded to a whole number and the literal m is appended, so 1234.6 becomes
    /// "1,235m".
    /// </summary>
    public string GetStageTotalRunText(string stageId)
    {
        return GetStageOrNew(stageId).totalRun.ToString("#,##0m");
    }

    public int GetStageTotalClearCount(string stageId)
    {
        return GetStageOrNew(stageId).totalClear;
    }

    /// <summary>
    /// Compared by exact mission id against the stage's clear list. This also creates the stage
    /// record if it was missing.
    /// </summary>
    public bool IsStageMissionCleared(string stageId, string missionId)
    {
        StageSaveData stageSaveData = GetStageOrNew(stageId);
        return stageSaveData.clearMissionIdList.Contains(missionId);
    }

    /// <summary>
    /// Appends the mission id without checking for duplicates, so GetStageMissionClearCount counts
    /// every call.
    /// </summary>
    public void AddStageMissionCleared(string stageId, string missionId)
    {
        StageSaveData stageSaveData = GetStageOrNew(stageId);
        stageSaveData.clearMissionIdList.Add(missionId);
    }

    public int GetStageMissionClearCount(string stageId)
    {
        StageSaveData stageSaveData = GetStageOrNew(stageId);
        return stageSaveData.clearMissionIdList.Count;
    }

    public int GetStageTotalDeathCount(string stageId)
    {
        return GetStageOrNew(stageId).totalDeath;
    }

    /// <summary>
    /// Walks a copy of the stage keys from last to first and returns the first stage that has been
    /// cleared and whose drop table contains a drop entry yielding the item. It returns an empty
    /// string if none does. Each cleared stage id and each of its drop ids must exist in GameData,
    /// or the indexer throws.
    /// </summary>
    public string FindClearedStageIdByItem(string itemId)
    {
        string[] stageIds = new string[stages.Keys.Count];
        stages.Keys.CopyTo(stageIds, 0);
        for (int index = stageIds.Length - 1; index >= 0; --index)
        {
            string candidateStageId = stageIds[index];
            if (GetStageTotalClearCount(candidateStageId) > 0)
            {
                foreach (string rewardId in GameData.Instance.m_dicStage[candidateStageId].dropItem)
                {
                    if (itemId == GameData.Instance.m_dicItemDrop[rewardId].item)
                    {
                        return candidateStageId;
                    }
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Counts recorded stages that have at least one clear. Each key already exists, so
    /// GetStageOrNew inserts nothing and the running enumeration stays valid.
    /// </summary>
    public int GetClearedStageCount()
    {
        int clearedCount = 0;
        Dictionary<string, StageSaveData>.Enumerator enumerator = stages.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (GetStageTotalClearCount(enumerator.Current.Key) > 0)
            {
                ++clearedCount;
            }
        }
        return clearedCount;
    }

    /// <summary>
    /// Only the clear counter is zeroed. Deaths, distance, bombs, best time and cleared missions
    /// are kept.
    /// </summary>
    public void ResetStageTotalClear(string stageId)
    {
        StageSaveData stageSaveData = GetStageOrNew(stageId);
        stageSaveData.totalClear = 0;
    }

    public bool ContainBonusStage(string bonusStageId)
    {
        if (bonusStages.ContainsKey(bonusStageId))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Creates an empty record only if none exists, so repeated calls keep the existing high score.
    /// </summary>
    public void AddBonusStage(string bonusStageId)
    {
        if (!bonusStages.ContainsKey(bonusStageId))
        {
            bonusStages[bonusStageId] = new BonusStageSaveData();
        }
    }

    /// <summary>
    /// Higher is better. A score equal to the stored one is not a new record, and a missing record
    /// is created first.
    /// </summary>
    public bool UpdateBonusStageHighScore(string bonusStageId, int newScore)
    {
        BonusStageSaveData bonusStageSaveData = GetBonusStageOrNew(bonusStageId);
        if (bonusStageSaveData.highScore < newScore)
        {
            bonusStageSaveData.highScore = newScore;
            return true;
        }
        return false;
    }

    public int GetBonusStageHighScore(string bonusStageId)
    {
        return GetBonusStageOrNew(bonusStageId).highScore;
    }

    private BonusStageSaveData GetBonusStageOrNew(string bonusStageId)
    {
        if (!bonusStages.ContainsKey(bonusStageId))
        {
            bonusStages[bonusStageId] = new BonusStageSaveData();
        }
        return bonusStages[bonusStageId];
    }

    public Dictionary<string, BonusStageSaveData> GetBonusStages()
    {
        return bonusStages;
    }

    /// <summary>
    /// Plain read and write access to the cem field, with no checks.
    /// </summary>
    public string selectedId
    {
        get
        {
            return cem;
        }
        set
        {
            cem = value;
        }
    }

    public bool ContainChapter(string chapterId)
    {
        return chapters.ContainsKey(chapterId);
    }

    public Dictionary<string, ChapterSaveData> GetChapters()
    {
        return chapters;
    }

    /// <summary>
    /// Ignores ids that already exist, so a chapter's state and flags are never reset here.
    /// isDirectOpen is [Optional], so leaving it out gives false and the chapter starts Closed.
    /// </summary>
    public void AddChapter(string chapterId, [Optional] bool isDirectOpen)
    {
        if (chapters.ContainsKey(chapterId))
        {
            return;
        }
        ChapterSaveData chapterSaveData = new ChapterSaveData();
        if (isDirectOpen)
        {
            chapterSaveData.state = OpenState.Open;
        }
        else
        {
            chapterSaveData.state = OpenState.Closed;
        }
        chapterSaveData.isCutScenePlayed = false;
        chapterSaveData.isDisplayedChapterBlockPopup = false;
        chapters.Add(chapterId, chapterSaveData);
    }

    /// <summary>
    /// Unknown chapters only log a warning. AddChapter must run first for the state to change.
    /// </summary>
    public void OpenChapter(string chapterId)
    {
        if (!chapters.ContainsKey(chapterId))
        {
            UnityEngine.Debug.LogWarning(chapterId + " is not exist.");
            return;
        }
        chapters[chapterId].state = OpenState.Open;
    }

    /// <summary>
    /// Marks the chapter's cut scene as played and immediately saves a NewCutScene mark for it, so
    /// the scene is highlighted as new. Unknown chapters are skipped with a warning.
    /// </summary>
    public void SetChapterCutScenePlayed(string chapterId)
    {
        if (!chapters.ContainsKey(chapterId))
        {
            UnityEngine.Debug.LogWarning(chapterId + " is not exist.");
            return;
        }
        NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.NewCutScene, chapterId, true);
        chapters[chapterId].isCutScenePlayed = true;
    }

    public bool IsChapterCutScenePlayed(string chapterId)
    {
        if (!chapters.ContainsKey(chapterId))
        {
            return false;
        }
        return chapters[chapterId].isCutScenePlayed;
    }

    /// <summary>
    /// A chapter that was never added reports Closed, the same as a locked one.
    /// </summary>
    public OpenState GetChapterState(string chapterId)
    {
        if (!chapters.ContainsKey(chapterId))
        {
            return OpenState.Closed;
        }
        return chapters[chapterId].state;
    }

    public void SetChapterBlockPopupDisplayed(string chapterId)
    {
        if (!chapters.ContainsKey(chapterId))
        {
            UnityEngine.Debug.LogWarning(chapterId + " is not exist.");
            return;
        }
        chapters[chapterId].isDisplayedChapterBlockPopup = true;
    }

    /// <summary>
    /// Unknown chapters read as not shown, matching the default set by AddChapter.
    /// </summary>
    public bool IsChapterBlockPopupDisplayed(string chapterId)
    {
        if (!chapters.ContainsKey(chapterId))
        {
            return false;
        }
        return chapters[chapterId].isDisplayedChapterBlockPopup;
    }

    public bool ContainShopSchematic(string weaponId)
    {
        return shopSchematics.ContainsKey(weaponId);
    }

    public Dictionary<string, ShopSchematicSaveData> GetShopSchematics()
    {
        return shopSchematics;
    }

    /// <summary>
    /// Appends to the same clear list as AddStageMissionCleared, with no duplicate check.
    /// </summary>
    public void AddStageMissionClear(string stageId, string missionId)
    {
        StageSaveData stageSaveData = GetStageOrNew(stageId);
        stageSaveData.clearMissionIdList.Add(missionId);
    }

    /// <summary>
    /// Counts purchases only for schematics in the current offer. The sum is compared as a long,
    /// and once adding one would pass 382 the count is set to -191 instead. For example, 381
    /// becomes 382, and 382 becomes -191.
    /// </summary>
    public void AddShopSchematicBuyCount(string weaponId)
    {
        if (!shopSchematics.ContainsKey(weaponId))
        {
            return;
        }
        if (shopSchematics[weaponId].buyCount + 1L > 382L)
        {
            shopSchematics[weaponId].buyCount = -191;
        }
        else
        {
            ++shopSchematics[weaponId].buyCount;
        }
    }

    /// <summary>
    /// Returns false as soon as any owned weapon can take one more schematic. After that it also
    /// returns false whenever GetSchematicItems lists anything, without checking those items with
    /// CanAddSchematic the way RefreshShopSchematics does.
    /// </summary>
    public bool IsAllSchematicsFull()
    {
        Dictionary<string, WeaponSaveData>.Enumerator enumerator = weapons.GetEnumerator();
        while (enumerator.MoveNext())
        {
            string weaponId = enumerator.Current.Key;
            if (CanAddSchematic(weaponId, 1))
            {
                return false;
            }
        }
        List<string> schematicItems = GetSchematicItems();
        if (schematicItems.Count > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Collects every weapon and schematic item that can take at least one more schematic, shuffles
    /// them, and offers the first few. The offer size is 0 for no candidates, 1 for one to three, 2
    /// for four or five, and 3 for six or more, so five candidates give two offers. The old offer
    /// and its buy counts are cleared first, and every new entry starts at 0.
    /// </summary>
    public void RefreshShopSchematics()
    {
        List<string> candidates = new List<string>();
        Dictionary<string, WeaponSaveData>.Enumerator enumerator = weapons.GetEnumerator();
        string weaponId;
        KeyValuePair<string, WeaponSaveData> pair;
        while (enumerator.MoveNext())
        {
            pair = enumerator.Current;
            weaponId = pair.Key;
            if (CanAddSchematic(weaponId, 1))
            {
                candidates.Add(weaponId);
            }
        }
        List<string> schematicItems = GetSchematicItems();
        string itemId = string.Empty;
        for (int index = 0; index < schematicItems.Count; ++index)
        {
            itemId = schematicItems[index];
            if (CanAddSchematic(itemId, 1))
            {
                candidates.Add(itemId);
            }
        }
        Utils.Shuffle<string>(candidates);
        int offerCount;
        if (candidates.Count == 0)
        {
            offerCount = 0;
        }
        else if (candidates.Count <= 3)
        {
            offerCount = 1;
        }
        else if (candidates.Count <= 5)
        {
            offerCount = 2;
        }
        else
        {
            offerCount = 3;
        }
        shopSchematics.Clear();
        for (int index = 0; index < offerCount; ++index)
        {
            shopSchematics.Add(candidates[index], new ShopSchematicSaveData(0));
        }
    }

    /// <summary>
    /// addSeconds is [Optional] and defaults to 0. A positive value moves the start into the future
    /// and delays the next refresh by that many seconds.
    /// </summary>
    public void ResetShopSchematicStartTime([Optional] int addSeconds)
    {
        resourceSaveData.shopSchematicStartTime = UnbiasedTime.Instance.UtcNow().AddSeconds(addSeconds);
    }

    /// <summary>
    /// Elapsed time is truncated to whole seconds before it is compared. With a 3600-second refresh
    /// period, 3599.9 seconds gives 3599 and is not over yet, while 3600 seconds is over.
    /// </summary>
    public bool IsShopSchematicTimeOver()
    {
        int refreshSeconds = GameData.Instance.m_etcInfo.shopSchematicRefreshSeconds;
        int elapsedSeconds = (int)Utils.GetElapsedTime(shopSchematicStartTime).TotalSeconds;
        if (elapsedSeconds >= refreshSeconds)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the started flag and saves it. This pack has no time limit, so it stays visible until
    /// its helmet is owned.
    /// </summary>
    public void StartUltimatePack()
    {
        resourceSaveData.isUltimatePackStarted = true;
        SaveResources();
    }

    public bool CanShowUltimatePack()
    {
        if (!resourceSaveData.isUltimatePackStarted)
        {
            return false;
        }
        if (ContainsHelmet("PaperBag"))
        {
            return false;
        }
        return true;
    }

    public void StartKillerPack()
    {
        resourceSaveData.isKillerPackStarted = true;
        SaveResources();
    }

    /// <summary>
    /// Same rule as the ultimate pack. It needs the started flag, and owning the pack's helmet
    /// hides it for good.
    /// </summary>
    public bool CanShowKillerPack()
    {
        if (!resourceSaveData.isKillerPackStarted)
        {
            return false;
        }
        if (ContainsHelmet("KillerMask"))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The start time comes from UnbiasedTime rather than the device clock. addSeconds defaults to
    /// 0 when it is left out.
    /// </summary>
    private void ResetRookiePackStartTime([Optional] int addSeconds)
    {
        resourceSaveData.rookiePackStartTime = UnbiasedTime.Instance.UtcNow().AddSeconds(addSeconds);
    }

    /// <summary>
    /// The timer is reset before saving, so the saved start time is the moment the pack was
    /// started.
    /// </summary>
    public void StartRookiePack()
    {
        resourceSaveData.isRookiePackStarted = true;
        ResetRookiePackStartTime();
        SaveResources();
    }

    /// <summary>
    /// Visible only while the elapsed time is below rookiePackPeriod and not below -414 seconds.
    /// For example, with an 86400-second period, 100 seconds elapsed shows the pack, 86400 hides
    /// it, and a start more than 414 seconds in the future also hides it.
    /// </summary>
    private bool CanShowRookiePackTime()
    {
        double durationSeconds = GameData.Instance.m_etcInfo.rookiePackPeriod;
        double elapsedSeconds = Utils.GetElapsedTime(rookiePackStartTime).TotalSeconds;
        if (elapsedSeconds >= durationSeconds || elapsedSeconds < -414d)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// All three gates must pass: the pack was started, its helmet is not owned, and its time
    /// window is still open.
    /// </summary>
    public bool CanShowRookiePack()
    {
        if (!resourceSaveData.isRookiePackStarted)
        {
            return false;
        }
        if (ContainsHelmet("Rookie"))
        {
            return false;
        }
        if (!CanShowRookiePackTime())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Adds the helmet, saves the helmet list, and then, only if a main menu exists, refreshes the
    /// inventory mark, the special-pack sale and the helmet display. The pack refresh matters
    /// because owning a pack's helmet is what hides that pack in the CanShow checks.
    /// </summary>
    public void AddHelmetAndRefresh(string helmetId)
    {
        AddHelmet(helmetId, false);
        SaveHelmets();
        if (SceneSingleton<MainMenuManager>.hasInstance)
        {
            SceneSingleton<MainMenuManager>.Instance.RefreshInventoryTabMark();
            SceneSingleton<MainMenuManager>.Instance.RefreshSpecialPackSaleEvent();
            SceneSingleton<MainMenuManager>.Instance.RefreshHelmets();
        }
    }

    /// <summary>
    /// Same timer handling as the rookie pack, stored in its own diegoPackStartTime field.
    /// </summary>
    private void ResetDiegoPackStartTime([Optional] int addSeconds)
    {
        resourceSaveData.diegoPackStartTime = UnbiasedTime.Instance.UtcNow().AddSeconds(addSeconds);
    }

    public void StartDiegoPack()
    {
        resourceSaveData.isDiegoPackStarted = true;
        ResetDiegoPackStartTime();
        SaveResources();
    }

    /// <summary>
    /// Same window rule as the rookie pack, using diegoPackPeriod and a lower bound of -1060
    /// seconds.
    /// </summary>
    private bool CanShowDiegoPackTime()
    {
        double durationSeconds = GameData.Instance.m_etcInfo.diegoPackPeriod;
        double elapsedSeconds = Utils.GetElapsedTime(diegoPackStartTime).TotalSeconds;
        if (elapsedSeconds >= durationSeconds || elapsedSeconds < -1060d)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Needs the started flag, an unowned pack helmet and an open time window, all three.
    /// </summary>
    public bool CanShowDiegoPack()
    {
        if (!resourceSaveData.isDiegoPackStarted)
        {
            return false;
        }
        if (ContainsHelmet("Asuka"))
        {
            return false;
        }
        if (!CanShowDiegoPackTime())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same timer handling as the rookie pack, stored in cobraPackStartTime.
    /// </summary>
    private void ResetCobraPackStartTime([Optional] int addSeconds)
    {
        resourceSaveData.cobraPackStartTime = UnbiasedTime.Instance.UtcNow().AddSeconds(addSeconds);
    }

    public void StartCobraPack()
    {
        resourceSaveData.isCobraPackStarted = true;
        ResetCobraPackStartTime();
        SaveResources();
    }

    /// <summary>
    /// Same window rule, using cobraPackPeriod and a lower bound of -613 seconds.
    /// </summary>
    private bool CanShowCobraPackTime()
    {
        double durationSeconds = GameData.Instance.m_etcInfo.cobraPackPeriod;
        double elapsedSeconds = Utils.GetElapsedTime(cobraPackStartTime).TotalSeconds;
        if (elapsedSeconds >= durationSeconds || elapsedSeconds < -613d)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Needs the started flag, an unowned pack helmet and an open time window, as the other timed
    /// packs do.
    /// </summary>
    public bool CanShowCobraPack()
    {
        if (!resourceSaveData.isCobraPackStarted)
        {
            return false;
        }
        if (ContainsHelmet("WhiteTiger"))
        {
            return false;
        }
        if (!CanShowCobraPackTime())
        {
            return false;
        }
        return true;
    }

    public bool ContainMandatoryRadioDialogue(string startPoint)
    {
        return mandatoryRadioDialogueList.Contains(startPoint);
    }

    /// <summary>
    /// Appends the start point and saves the list at once. A start point already present is logged
    /// as an error.
    /// </summary>
    public void AddMandatoryRadioDialogue(string startPoint)
    {
        if (mandatoryRadioDialogueList.Contains(startPoint))
        {
            UnityEngine.Debug.LogError("already exist MandatoryRadioDialogue : " + startPoint);
        }
        mandatoryRadioDialogueList.Add(startPoint);
        SaveMandatoryRadioDialogueList();
    }

    public bool ContainTransactionId(string transactionId)
    {
        return receiptTransactionList.Contains(transactionId);
    }

    /// <summary>
    /// Null or empty ids are ignored. The id is only added in memory, and a repeat is logged as a
    /// warning.
    /// </summary>
    public void AddTransactionId(string transactionId)
    {
        if (string.IsNullOrEmpty(transactionId))
        {
            return;
        }
        if (receiptTransactionList.Contains(transactionId))
        {
            UnityEngine.Debug.LogWarning("[IAP] transactionId already exist. transactionId :" + transactionId);
        }
        receiptTransactionList.Add(transactionId);
    }

    /// <summary>
    /// Sends a custom analytics event, then shows a system popup with the data-error text whose
    /// callback quits the game. The local-save, speed and billing handlers below follow the same
    /// steps with their own event names.
    /// </summary>
    private void OnMemoryHackDetected()
    {
        UnityAnalytics.Instance.CustomEvent("Hacker_Memory");
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_DataError"], true, GotoTitleByHackDetector, null);
    }

    private void OnLocalSaveHackDetected()
    {
        UnityAnalytics.Instance.CustomEvent("Hacker_LocalSave");
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_DataError"], true, GotoTitleByHackDetector, null);
    }

    /// <summary>
    /// Returns at once when ObscuredPrefs is set to read foreign saves, so no event or popup
    /// appears then. Otherwise it reports the copied save and quits after the popup.
    /// </summary>
    private void OnForeignSavesDetected()
    {
        if (global::CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.readForeignSaves)
        {
            return;
        }
        UnityAnalytics.Instance.CustomEvent("Hacker_CopySave");
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_DataError"], true, ForeignSavesDetectedPopupLoop, null);
    }

    public void OnSpeedHackDetected()
    {
        UnityAnalytics.Instance.CustomEvent("Hacker_Speed");
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_DataError"], true, GotoTitleByHackDetector, null);
    }

    /// <summary>
    /// The same steps, except the popup shows the purchase-failure text instead of the data-error
    /// text.
    /// </summary>
    public void OnBillingHackDetected()
    {
        UnityAnalytics.Instance.CustomEvent("Hacker_Billing");
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_PurchasingFail"], true, GotoTitleByHackDetector, null);
    }

    /// <summary>
    /// Popup callback for the memory, local-save, speed and billing handlers. It only asks
    /// ApplicationManager to quit the game.
    /// </summary>
    private void GotoTitleByHackDetector()
    {
        ApplicationManager.Instance.QuitGame();
    }

    /// <summary>
    /// Popup callback for the foreign-save handler. It also only quits the game.
    /// </summary>
    private void ForeignSavesDetectedPopupLoop()
    {
        ApplicationManager.Instance.QuitGame();
    }
}
