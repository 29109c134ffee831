/*
 * Keeps the player's progress records, each in a shared dictionary or list keyed by a string id:
 * achievements, menu dialogues, stage and bonus stage stats, chapters, schematic shop offers,
 * special pack timers and shown radio dialogues. Some mutators save at once (menu dialogues, pack
 * starts, radio dialogues, helmets), while stage, chapter, achievement and shop changes only edit
 * memory and are persisted elsewhere. Progress events chain into each other: a first stage clear
 * or a possible weapon upgrade queues a menu dialogue through AddNewMenuDialogue, and several
 * events add icon marks through NewMarkManager. The last part reacts to anti-cheat detections with
 * a popup that quits the game, and adds fallback readers for serialized fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using AsukaLibrary.Android;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.EventSystems;

using BGTools.PopupSystem;
using FyberDefine;
using GameEnum;

public partial class Global
{
    /// <summary>
    /// Shows or hides the upgrade mark for one weapon by checking whether its next upgrade count
    /// can be developed. Any weaponType other than "Primary" is handled as secondary. Passing
    /// isSave false lets a batch caller save the mark lists once at the end. Both lookups must
    /// succeed; the GameData indexer throws KeyNotFoundException for an unknown id.
    /// </summary>
    public void UpdateWeaponUpgradeMark(string weaponId, bool isSave = true)
    {
        var weaponInfo = GameData.Instance.m_dicWeapon[weaponId];
        var weapon = GetWeapon(weaponId);
        
        if (CanDevelopWeapon(weaponInfo, weaponId, weapon.nextUpgradeCount)) {
            // AddNewMenuDialogue ignores ids it already holds, so the upgrade tutorial dialogue is
            // queued only once across all weapons.
            AddNewMenuDialogue("FirstUpgradeWeapon");
            
            if (weaponInfo.weaponType == "Primary")
            {
                NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.PrimaryWeaponUpgrade, weaponId, isSave);
            } else
            {
                NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.SecondaryWeaponUpgrade, weaponId, isSave);
            }
        } else
        {
            if (weaponInfo.weaponType == "Primary")
            {
                NewMarkManager.Instance.RemovePrimaryWeaponUpgrade(weaponId, isSave);
            } else
            {
                NewMarkManager.Instance.RemoveSecondaryWeaponUpgrade(weaponId, isSave);
            }
        }
    }

    // 모든 무기의 업그레이드 마크를 리셋한다.
    public void ResetAllWeaponUpgradeMarks()
    {
        foreach (var pair in _weapons)
        {
            // Weapons still in Developing state are skipped, so their existing marks stay as they
            // are.
            if (pair.Value.state == WeaponState.Developing)
                continue;

            UpdateWeaponUpgradeMark(pair.Key, false);
        }
        // Every update above ran with isSave false, so both mark lists are written once here
        // instead of once per weapon.
        NewMarkManager.Instance.SaveNewPrimaryWeaponUpgrades();
        NewMarkManager.Instance.SaveNewSecondaryWeaponUpgrades();
    }
    
    // achievement
    public bool ContainsAchievement(string achievementId)
    {
        return _achievements.ContainsKey(achievementId);
    }
    
    public void CompleteAchievement(string achievementId)
    {
        // An existing entry is never overwritten, so calling this on a Confirmed achievement does
        // not move it back to Completed.
        if (_achievements.ContainsKey(achievementId))
            return;
        
        _achievements.Add(achievementId, new AchievementSaveData(AchievementManager.State.Completed));
    }
    public void ConfirmAchievement(string achievementId)
    {
        // Only completed achievements can be confirmed; an unknown id is ignored rather than
        // added.
        if (!_achievements.ContainsKey(achievementId))
            return;
        
        _achievements[achievementId].achievementState = AchievementManager.State.Confirmed;
    }
    public AchievementManager.State GetAchievementState(string achievementId)
    {
        // Throws KeyNotFoundException for an id never completed; check ContainsAchievement first.
        return _achievements[achievementId].achievementState;
    }

    public bool isInitialized
    {
        get { return _isInited; }
    }

    public int GetCompletedAndConfirmedAchievementCount()
    {
        // The methods here only add entries as Completed and later set them to Confirmed, so the
        // plain entry count covers both states.
        return _achievements.Count;
    }
    public int GetConfirmedAchievementCount()
    {
        var count = 0;
        foreach (var data in _achievements)
        {
            if (data.Value.achievementState == AchievementManager.State.Confirmed)
                ++count;
        }

        return count;
    }

    /// <summary>
    /// Returns true only when a new record is added: an id already held, whether New or Old, or one
    /// missing from the menu dialogue table returns false. A successful add is saved at once.
    /// </summary>
    public bool AddNewMenuDialogue(string startPoint)
    {
        if (ContainMenuDialogue(startPoint))
            return false;
        
        if (!GameData.Instance.m_dicMenuDialogue.ContainsKey(startPoint))
            return false;
        
        _menuDialogues.Add(startPoint, new MenuDialogueSaveData(NewState.New));
        SaveMenuDialogues();
        return true;
    }

    public int GetNewMenuDialogueCount()
    {
        var count = 0;
        foreach (var pair in _menuDialogues)
        {
            if (pair.Value.newState == NewState.New)
                ++count;
        }

        return count;
    }
    /// <summary>
    /// Returns the key of the index-th entry still marked New, in the dictionary's enumeration
    /// order. The post-decrement skips New entries: with index 1 the first New entry tests 1 == 0
    /// and leaves index at 0, and the second tests 0 == 0 and is returned. Fewer New entries than
    /// index + 1 gives an empty string.
    /// </summary>
    public string GetNewFirstStartPointMenuDialogue(int index)
    {
        foreach (var pair in _menuDialogues)
        {
            if(pair.Value.newState == NewState.New)
            {
                if (index-- == 0)
                {
                    return pair.Key;
                }
            }
        }

        return string.Empty;
    }
    public bool ContainMenuDialogue(string startPoint)
    {
        return _menuDialogues.ContainsKey(startPoint);
    }
    public bool ContainOldMenuDialogue(string startPoint) {
        if (!ContainMenuDialogue(startPoint))
            return false;

        if (_menuDialogues[startPoint].newState == NewState.Old)
            return true;

        return false;
    }
    /// <summary>
    /// Saves only when the state really changes; unknown ids and entries already Old return without
    /// a write.
    /// </summary>
    public void SetOldMenuDialogue(string startPoint) {
        if (!ContainMenuDialogue(startPoint))
            return;

        if (_menuDialogues[startPoint].newState == NewState.Old)
            return;

        _menuDialogues[startPoint].newState = NewState.Old;
        SaveMenuDialogues();
    }
    public void SetOldMenuDialogueForce(string startPoint)
    {
        // The add can fail when the id is not in the menu dialogue table; then nothing is recorded
        // and SetOldMenuDialogue below returns without effect.
        if (!ContainMenuDialogue(startPoint))
            AddNewMenuDialogue(startPoint);

        SetOldMenuDialogue(startPoint);
    }

    // stage
    public bool ContainStage(string stageId)
    {
        return _stages.ContainsKey(stageId);
    }
    public bool IsPlayedPrologue()
    {
        // Counts as played as soon as any record exists for this stage, even with zero clears.
        // GetStageOrNew creates records, so a stat getter called with this id also makes this
        // true.
        return ContainStage("Waltz");
    }
    /// <summary>
    /// Reading through this method inserts an empty record for an unknown id. The getters below
    /// therefore grow `_stages` as a side effect.
    /// </summary>
    public StageSaveData GetStageOrNew(string stageId)
    {
        if (!_stages.ContainsKey(stageId))
        {
            // The new record is stored before it is returned, so later changes made through the
            // returned object persist.
            _stages[stageId] = new StageSaveData();
        }
        return _stages[stageId];
    }

    public bool CanEnterStage(string prevStageId)
    {
        // A null or empty previous id marks a stage with no prerequisite, which is always
        // enterable.
        if (string.IsNullOrEmpty(prevStageId))
            return true;
        
        // ContainStage is used rather than GetStageOrNew so that the check itself creates no
        // record.
        if (!ContainStage(prevStageId))
            return false;
        
        return _stages[prevStageId].totalClear > 0;
    }

    // 스테이지 클리어시 점수 기록
    public void AddStageClearScore(string stageId, float totalRun, int totalBomb)
    {
        var stage = GetStageOrNew(stageId);
        // Tested before the increment below, so the cartridge mark is added only on the first
        // clear of this stage.
        if (stageId == "Sachika_V2" && stage.totalClear == 0)
        {
            NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.Catridge, "InfinitySachikaCartriegeName");
        }
        
        // Clear count, distance and bombs add up across all attempts; a failed run adds the same
        // distance and bomb totals in AddStageFailScore.
        ++stage.totalClear;
        stage.totalRun += totalRun;
        stage.totalBombs += totalBomb;

        // 첫 클리어라면, 클리어 다이어로그 등장 예약
        if (stage.totalClear == 1)
        {
            AddNewMenuDialogue("ClearStage" + stageId);
        }
    }

    // 스테이지 실패시 점수 기록
    public void AddStageFailScore(string stageId, float totalRun, int totalBomb)
    {
        var stage = GetStageOrNew(stageId);
        ++stage.totalDeath;
        stage.totalRun += totalRun;
        stage.totalBombs += totalBomb;
    }

    // 스테이지 신기록 체크
    public bool SetStageNewClearTime(string stageId, int clearTime)
    {
        var stage = GetStageOrNew(stageId);
        // Only a strictly smaller time replaces the stored one; an equal or slower time returns
        // false and leaves the record unchanged.
        if (stage.clearTime > clearTime)
        {
            stage.clearTime = clearTime;
            return true;
        }

        return false;
    }

    public string GetStageTotalBombString(string stageId)
    {
        // "#,##0" adds group separators and drops decimals, so 12345 becomes "12,345" under a
        // culture that uses commas.
        return GetStageOrNew(stageId).totalBombs.ToString("#,##0");
    }

    public int GetStageClearTime(string stageId)
    {
        return GetStageOrNew(stageId).clearTime;
    }
    public string GetStageTotalRunString(string stageId)
    {
        // The trailing m is copied as a literal, and the float is rounded to a whole number:
        // 1234.6 becomes "1,235m".
        return GetStageOrNew(stageId).totalRun.ToString("#,##0m");
    }
    public int GetStageTotalClearCount(string stageId)
    {
        return GetStageOrNew(stageId).totalClear;
    }

    public bool ContainStageClearMissionList(string stageId, string missionId)
    {
        var stage = GetStageOrNew(stageId);
        return stage.clearMissionIdList.Contains(missionId);
    }

    public void AddStageMissionClear(string stageId, string missionId)
    {
        var stage = GetStageOrNew(stageId);
        // Adds with no membership check; ContainStageClearMissionList tells whether the mission is
        // already recorded.
        stage.clearMissionIdList.Add(missionId);
    }
    public ObscuredInt GetSchematicCoinCost(string weaponId)
    {
        if (!_shopSchematic.ContainsKey(weaponId))
        {
            Debug.LogWarning(weaponId + " is not exist in ShopSchematics.");
            return 1;
        }
        // Price is ceil((buyCount + 2) / schematicDiscount). With discount 2: buyCount 0 gives
        // ceil(1.0) = 1, and buyCount 3 gives ceil(2.5) = 3. The float cast keeps integer division
        // from truncating first.
        return Mathf.CeilToInt((_shopSchematic[weaponId].buyCount + 2) / (float)GameData.Instance.m_etcInfo.schematicDiscount);
    }
    public int GetStageMissionClearCount(string stageId)
    {
        var stage = GetStageOrNew(stageId);
        return stage.clearMissionIdList.Count;
    }

    public int GetStageTotalDeath(string stageId)
    {
        return GetStageOrNew(stageId).totalDeath;
    }

    public string FindStageIdLastItemDrop(string itemId)
    {
        // Keys are copied into an array so they can be walked by index from the last one back to
        // the first.
        string[] stageIds = new string[_stages.Keys.Count];
        _stages.Keys.CopyTo(stageIds, 0);

        for (int i = stageIds.Length - 1; i >= 0; --i)
        {
            string stageId = stageIds[i];

            // Stages never cleared are skipped; their ids already exist, so this getter adds no
            // record.
            if (GetStageTotalClearCount(stageId) <= 0)
                continue;

            // Each stage id must exist in m_dicStage and each drop product in m_dicItemDrop, or
            // the indexer throws. The first matching stage found from the end is returned.
            foreach (string productId in GameData.Instance.m_dicStage[stageId].dropItem)
            {
                if (itemId == GameData.Instance.m_dicItemDrop[productId].item)
                    return stageId;
            }
        }

        return string.Empty;
    }

    public int GetClearStageCount()
    {
        var count = 0;
        foreach (var pair in _stages)
        {
            // The key comes from _stages itself, so GetStageOrNew finds it and does not write to
            // the dictionary, which would break this enumeration.
            if (GetStageTotalClearCount(pair.Key) > 0)
                ++count;
        }

        return count;
    }

    public void ResetStageTotalClear(string stageId)
    {
        var stage = GetStageOrNew(stageId);
        // Only the clear count is reset; deaths, distance, bombs, best time and missions stay.
        // CanEnterStage for a stage that requires this one turns false.
        stage.totalClear = 0;
    }

    // bonus stage
    public bool ContainBonusStage(string bonusStageId)
    {
        if (_bonusStage.ContainsKey(bonusStageId))
            return true;
        return false;
    }
    public void AddBonusStage(string bonusStageId)
    {
        // Creates an empty record only when missing; an existing high score is kept.
        if (!_bonusStage.ContainsKey(bonusStageId))
            _bonusStage[bonusStageId] = new BonusStageSaveData();
    }
    public bool AddBonusStageHighScore(string bonusStageId, int newScore)
    {
        // Creates the record when missing, so even a losing score makes ContainBonusStage true
        // afterwards.
        var bonusStage = GetBonusStageOrNew(bonusStageId);

        // Only a strictly higher score is stored and reported as new.
        if (bonusStage.highScore < newScore)
        {
            bonusStage.highScore = newScore;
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
        if (!_bonusStage.ContainsKey(bonusStageId))
            _bonusStage[bonusStageId] = new BonusStageSaveData();
        return _bonusStage[bonusStageId];
    }
    public Dictionary<string, BonusStageSaveData> GetBonusStages()
    {
        // Returns the live dictionary, so changes made by the caller change the stored progress
        // directly.
        return _bonusStage;
    }
    string _selectedBonusStageId;

    public string selectedBonusStageId
    {
        get { return _selectedBonusStageId; }
        set { _selectedBonusStageId = value; }
    }
    
    // chapter
    public bool ContainChapter(string chapterId)
    {
        return _chapters.ContainsKey(chapterId);
    }

    public Dictionary<string, ChapterSaveData> GetChapters()
    {
        return _chapters;
    }
    public void AddChapter(string chapterId, bool isDirectOpen = false)
    {
        // An existing chapter is left unchanged, so isDirectOpen cannot reopen one; use
        // OpenChapter for that.
        if (_chapters.ContainsKey(chapterId))
            return;

        ChapterSaveData chapter = new ChapterSaveData();
        if (isDirectOpen)
        {
            chapter.state = OpenState.Open;
        }
        else
        {
            chapter.state = OpenState.Closed;
        }
        chapter.isCutScenePlayed = false;
        chapter.isDisplayedChapterBlockPopup = false;
        
        _chapters.Add(chapterId, chapter);
    }

    public void OpenChapter(string chapterId)
    {
        if (!_chapters.ContainsKey(chapterId))
        {
            Debug.LogWarning(chapterId + " is not exist.");
            return;
        }
        
        _chapters[chapterId].state = OpenState.Open;
    }
    
    public void SetPlayedCutScene(string chapterId)
    {
        if (!_chapters.ContainsKey(chapterId))
        {
            Debug.LogWarning(chapterId + " is not exist.");
            return;
        }
        // The cut-scene mark is requested before the flag is set, and each call asks
        // NewMarkManager again even if the cut scene was already played.
        NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.CutScene, chapterId);
        
        _chapters[chapterId].isCutScenePlayed = true;
    }

    public bool IsPlayedCutScene(string chapterId)
    {
        if (!_chapters.ContainsKey(chapterId))
        {
            return false;
        }

        return _chapters[chapterId].isCutScenePlayed;
    }
    
    public OpenState GetChapterState(string chapterId)
    {
        // An unknown chapter reports Closed, so callers cannot tell a missing chapter from a
        // closed one.
        if (!_chapters.ContainsKey(chapterId))
        {
            return OpenState.Closed;
        }

        return _chapters[chapterId].state;
    }

    public void SetDisplayedChapterBlockedPopup(string chapterId)
    {
        if (!_chapters.ContainsKey(chapterId))
        {
            Debug.LogWarning(chapterId + " is not exist.");
            return;
        }
        
        _chapters[chapterId].isDisplayedChapterBlockPopup = true;
    }
    public bool IsDisplayedChapterBlockedPopup(string chapterId)
    {
        if (!_chapters.ContainsKey(chapterId))
        {
            return false;
        }

        return _chapters[chapterId].isDisplayedChapterBlockPopup;
    }

    public bool ContainShopSchematic(string weaponId)
    {
        return _shopSchematic.ContainsKey(weaponId);
    }
    
    public Dictionary<string, ShopSchematicSaveData> GetShopSchematics()
    {
        return _shopSchematic;
    }
    
    public ObscuredInt GetCoinCostBuySchematic(string weaponId)
    {
        if (!_shopSchematic.ContainsKey(weaponId))
        {
            Debug.LogWarning(weaponId + " is not exist in ShopSchematics.");
            return 1;
        }
        // Same price formula as GetSchematicCoinCost, including the fallback of 1 for an id not on
        // offer.
        return Mathf.CeilToInt((_shopSchematic[weaponId].buyCount + 2) / (float)GameData.Instance.m_etcInfo.schematicDiscount);
    }

    public void IncreaseBuySchematic(string weaponId)
    {
        if (!_shopSchematic.ContainsKey(weaponId))
        {
            return;
        }
        
        // The sum is formed as a long, so buyCount at int.MaxValue stays at int.MaxValue instead
        // of wrapping to a negative value.
        if (_shopSchematic[weaponId].buyCount + 1L > int.MaxValue)
        {
            _shopSchematic[weaponId].buyCount = int.MaxValue;
        }
        else
        {
            _shopSchematic[weaponId].buyCount = ++_shopSchematic[weaponId].buyCount;
        }
    }

    /// <summary>
    /// Uses the same candidate test as RefreshShopSchematics: true means no owned weapon and no
    /// schematic item can take one more schematic, so a refresh would offer nothing.
    /// </summary>
    public bool IsFullAllSchematic()
    {
        foreach (var pair in _weapons)
        {
            var weaponId = pair.Key;

            if (CanAddSchematic(weaponId, 1))
            {
                return false;
            }
        }

        List<String> items = GetSchematicItems();
        for (int i = 0; i < items.Count; ++i)
        {
            if (CanAddSchematic(items[i], 1))
            {
                return false;
            }
        }

        return true;
    }
    
    /// <summary>
    /// Collects every weapon and schematic item that can take one more schematic, shuffles them,
    /// and keeps the first few as the new offers.
    /// </summary>
    public void RefreshShopSchematics()
    {
        List<string> items = new List<string>();
        string key;
        
        foreach (var pair in _weapons)
        {
            key = pair.Key;
            if (CanAddSchematic(key, 1))
            {
                items.Add(key);
            }
        }

        List<string> names = GetSchematicItems();
        key = string.Empty;
        for (int i = 0; i < names.Count; ++i)
        {
            key = names[i];
            if (CanAddSchematic(key, 1))
            {
                items.Add(key);
            }
        }
        
        Utils.Shuffle(items);
        
        // 아템 개수
        int itemCount;
        // Offer count depends on pool size: 0 gives 0, 1 to 3 give 1, 4 or 5 give 2, 6 or more
        // give 3. For example, 5 candidates give 2 offers.
        if (items.Count == 0)
            itemCount = 0;
        else if (items.Count <= 3)
            itemCount = 1;
        else if (items.Count <= 5)
            itemCount = 2;
        else
            itemCount = 3;

        // Clearing drops the old offers with their buy counts, so each new offer starts at
        // buyCount 0, priced at ceil(2 / schematicDiscount).
        _shopSchematic.Clear();

        for (int i = 0; i < itemCount; ++i)
        {
            _shopSchematic.Add(items[i], new ShopSchematicSaveData(0));
        }
    }
    
    public void ResetShopSchematicStartTime(int addSeconds = 0)
    {
        // The timer counts from this instant, so a positive addSeconds moves the start later and
        // delays the next refresh by that many seconds.
        _resource.shopSchematicStartTime = UnbiasedTime.Instance.UtcNow().AddSeconds(addSeconds);
    }

    public bool IsAboveTimeShopSchematic()
    {
        int seconds = GameData.Instance.m_etcInfo.shopSchematicRefreshSeconds;
        // Elapsed time is cut to whole seconds: with a 3600-second refresh, 3599.9 elapsed seconds
        // gives 3599 and still returns false.
        int elapsedSeconds = (int)(Utils.GetElapsedTime(shopSchematicStartTime).TotalSeconds);
        if (elapsedSeconds >= seconds)
        {
            return true;
        }
        return false;
    }

    public void StartUltimatePack()
    {
        _resource.isUltimatePackStarted = true;

        SaveResources();
    }

    /// <summary>
    /// Unlike the rookie, diego and cobra packs, this one has no time window: it shows from its
    /// start until the PaperBag helmet is owned.
    /// </summary>
    public bool CanShowUltimatePack()
    {
        if (_resource.isUltimatePackStarted == false)
            return false;

        if (ContainsHelmet("PaperBag"))
            return false;

        return true;
    }

    public void StartKillerPack()
    {
        _resource.isKillerPackStarted = true;

        SaveResources();
    }

    public bool CanShowKillerPack()
    {
        if (_resource.isKillerPackStarted == false)
            return false;
        
        if (ContainsHelmet("KillerMask"))
            return false;

        return true;
    }

    public void ReceiveSpecialPackHelmet(string helmetId)
    {
        // Passes false, then saves helmets once explicitly on the next line.
        AddHelmet(helmetId, false);
        SaveHelmets();

        // Menu refreshes run only while a main menu instance exists; otherwise only the helmet
        // save happens.
        if (MainMenuManager.hasInstance)
        {
            MainMenuManager.Instance.RefreshInventoryTabMark();
            MainMenuManager.Instance.RefreshSpecialPackSaleEvent();
            MainMenuManager.Instance.RefreshHelmets();
        }
    }

    // rookie
    private void ResetRookiePackStartTime(int addSeconds = 0)
    {
        _resource.rookiePackStartTime = UnbiasedTime.Instance.UtcNow().AddSeconds(addSeconds);
    }
    /// <summary>
    /// Each call resets the start time, so calling it again restarts the purchase window from now.
    /// </summary>
    public void StartRookiePack()
    {
        _resource.isRookiePackStarted = true;
        ResetRookiePackStartTime(0);
        SaveResources();
    }
    private bool CanShowRookiePackTime()
    {
        // 구매가능한 시간
        double limitTime = GameData.Instance.m_etcInfo.rookiePackPeriod;
		
        // 기준시간으로부터 흐른 시간을 계산한다.
        double elapsedTime = Utils.GetElapsedTime(rookiePackStartTime).TotalSeconds;

        // 마지막으로 들른 시간이 Now보다 앞서는 경우도 체크를 해준다.
        if (elapsedTime >= limitTime || elapsedTime < 0) // 받을 수 없음.
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Shown only while started, while the Rookie helmet is not yet owned, and within the window:
    /// with a period of 86400, 86399 elapsed seconds passes and 86400 does not.
    /// </summary>
    public bool CanShowRookiePack()
    {
        if (_resource.isRookiePackStarted == false)
            return false;

        if (ContainsHelmet("Rookie"))
            return false;

        if (!CanShowRookiePackTime())
            return false;

        return true;
    }


    // diego
    private void ResetDiegoPackStartTime(int addSeconds = 0)
    {
        _resource.diegoPackStartTime = UnbiasedTime.Instance.UtcNow().AddSeconds(addSeconds);
    }
    /// <summary>
    /// Like the rookie pack, each call restarts the window from now and saves resources at once.
    /// </summary>
    public void StartDiegoPack()
    {
        _resource.isDiegoPackStarted = true;
        ResetDiegoPackStartTime(0);
        SaveResources();
    }
    private bool CanShowDiegoPackTime()
    {
        // 구매가능한 시간
        double limitTime = GameData.Instance.m_etcInfo.diegoPackPeriod;
		
        // 기준시간으로부터 흐른 시간을 계산한다.
        double elapsedTime = Utils.GetElapsedTime(diegoPackStartTime).TotalSeconds;

        // 마지막으로 들른 시간이 Now보다 앞서는 경우도 체크를 해준다.
        if (elapsedTime >= limitTime || elapsedTime < 0) // 받을 수 없음.
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Hidden once the Asuka helmet is owned, even if the window is still open.
    /// </summary>
    public bool CanShowDiegoPack()
    {
        if (_resource.isDiegoPackStarted == false)
            return false;

        if (ContainsHelmet("Asuka"))
            return false;

        if (!CanShowDiegoPackTime())
            return false;

        return true;
    }

    // cobra
    private void ResetCobraPackStartTime(int addSeconds = 0)
    {
        _resource.cobraPackStartTime = UnbiasedTime.Instance.UtcNow().AddSeconds(addSeconds);
    }
    /// <summary>
    /// Each call restarts the window from now and saves resources at once.
    /// </summary>
    public void StartCobraPack()
    {
        _resource.isCobraPackStarted = true;
        ResetCobraPackStartTime(0);
        SaveResources();
    }
    private bool CanShowCobraPackTime()
    {
        // 구매가능한 시간
        double limitTime = GameData.Instance.m_etcInfo.cobraPackPeriod;
		
        // 기준시간으로부터 흐른 시간을 계산한다.
        double elapsedTime = Utils.GetElapsedTime(cobraPackStartTime).TotalSeconds;

        // 마지막으로 들른 시간이 Now보다 앞서는 경우도 체크를 해준다.
        if (elapsedTime >= limitTime || elapsedTime < 0) // 받을 수 없음.
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Hidden once the WhiteTiger helmet is owned, even if the window is still open.
    /// </summary>
    public bool CanShowCobraPack()
    {
        if (_resource.isCobraPackStarted == false)
            return false;

        if (ContainsHelmet("WhiteTiger"))
            return false;

        if (!CanShowCobraPackTime())
            return false;

        return true;
    }

    public bool IsShowedMandatoryRadioDialogue(string startPoint)
    {
        return showedMandatoryRadioDialogues.Contains(startPoint);
    }

    public void AddShowedMandatoryRadioDialogue(string startPoint)
    {
        // A repeated id is only logged; the add and the save below still run.
        if (showedMandatoryRadioDialogues.Contains(startPoint))
        {
            Debug.LogError("already exist MandatoryRadioDialogue : " + startPoint);
        }

        showedMandatoryRadioDialogues.Add(startPoint);

        SaveMandatoryRadioDialogueList();
    }

    public bool ContainReceiptTransaction(string transactionId)
    {
        return containsReceiptTransactionList.Contains(transactionId);
    }

    
    /// <summary>
    /// Each detection handler sends its own analytics event, then shows a system popup whose
    /// callback quits the game.
    /// </summary>
    private void MemoryHackDetected()
    {
        UnityAnalytics.Instance.CustomEvent("Hacker_Memory");
        
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(
            GameData.Instance.texts["Popup_DataError"]
            , true, GotoTitleByHackDetector);
    }
    
    private void PlayerPrefsHackDetected()
    {
        UnityAnalytics.Instance.CustomEvent("Hacker_LocalSave");
        
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(
            GameData.Instance.texts["Popup_DataError"]
            , true, GotoTitleByHackDetector);
    }
    
    private void PlayerPrefsForeignSavesDetected()
    {
        // When foreign saves may be read, another device's save is accepted and no popup is shown.
        if (ObscuredPrefs.readForeignSaves)
            return;
        
        UnityAnalytics.Instance.CustomEvent("Hacker_CopySave");
        
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(
            GameData.Instance.texts["Popup_DataError"]
            , true, ForeignSavesDetectedPopupLoop);
    }
    
    public void SpeedHackDetected()
    {
        UnityAnalytics.Instance.CustomEvent("Hacker_Speed");
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(
            GameData.Instance.texts["Popup_DataError"]
            , true, GotoTitleByHackDetector);
    }
    
    public void BillingHackDetected()
    {
        UnityAnalytics.Instance.CustomEvent("Hacker_Billing");
        // The billing case shows the purchase failure text instead of the data error text, and
        // still quits through the same callback.
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(
            GameData.Instance.texts["Popup_PurchasingFail"]
            , true, GotoTitleByHackDetector);
    }
    
    private void GotoTitleByHackDetector()
    {
        ApplicationManager.Instance.QuitGame();
    }
    
    private void ForeignSavesDetectedPopupLoop()
    {
        ApplicationManager.Instance.QuitGame();
    }
    
    /// <summary>
    /// Reads a struct field and falls back when the field cannot be read: DateTime gets the current
    /// local time and other types get 0 converted by Convert.ChangeType. T must be a type 0
    /// converts into, such as the numeric primitives or bool, which becomes false.
    /// </summary>
    public static T TryGetValue_Struct<T>(SerializationInfo info, string name) where T : struct
    {
        try
        {
            return (T)info.GetValue(name, typeof(T));
        }
        catch (SerializationException ex)
        {
            Debug.Log("Catched Exception: " + ex);

            if (typeof(T) == typeof(System.DateTime))
            {
                return (T)Convert.ChangeType(DateTime.Now, typeof(T));
            }

            return (T)Convert.ChangeType(0, typeof(T));
        }
    }

    /// <summary>
    /// Falls back to converting an empty string, so a string field reads as "" when it cannot be
    /// read; T must be a type Convert.ChangeType can produce from a string.
    /// </summary>
    public static T TryGetValue_Class<T>(SerializationInfo info, string name) where T : class
    {
        try
        {
            return (T)info.GetValue(name, typeof(T));
        }
        catch (SerializationException ex)
        {
            Debug.Log("Catched Exception: " + ex);

            return (T)Convert.ChangeType(string.Empty, typeof(T));
        }
    }

    /// <summary>
    /// Returns the same flag as isInitialized.
    /// </summary>
    public bool isInitializeCompleted
    {
        get { return _isInited; }
    }

    bool _isLocked;

    public bool isLocked
    {
        get { return _isLocked; }
        set { _isLocked = value; }
    }
}
