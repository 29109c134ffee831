/*
 * Tracks per-stage play statistics in a persistent singleton: play time, damage dealt, three combo
 * chains, weapon use, hit ids, exp, collected items and assorted event counters. Gameplay code
 * feeds it through the Add methods and AddDamage, Update advances play time while isPlaying is set
 * and expires combos, and the Get methods read the results. Init must run at stage start; when an
 * intermediate stage exists it restores the snapshot taken by SaveIntermediateStageScore instead
 * of zeroing the run totals. SaveItemsAndExp pushes collected items and adjusted exp into Global,
 * and in boss rush mode play time, movement and primary use also feed BossRushManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageScoreManager : Singleton<StageScoreManager>
{
    private const float COMBO_TIME = 2f;
    private float playTime;

    /// <summary>
    /// Play time carried in from the snapshot when Init restores it, zero on a fresh start; read
    /// floored through GetPrevStagePlayTimeToFloor.
    /// </summary>
    private float prevStagePlayTime;

    private int givenTotalDamage;

    private int givenDamageCount;

    private int primaryWeaponUseCount;

    private int secondaryWeaponUseCount;

    private int maxCombo;

    private int primaryMaxCombo;

    private int secondaryMaxCombo;

    private int exp;

    private int assistantEnemyDieCount;

    private int reviveCount;

    private int pullBackCount;

    private int poisonCount;

    private int spiderWebCount;

    private int dashJetSkiSoldierKillCount;

    private int stopShootingPascalLaserCount;

    private float moveDistance;

    /// <summary>
    /// Held as a live field rather than in the snapshot, so its value survives Init until Init
    /// refills it or a caller sets it through SetSecondaryWeaponRemainCount.
    /// </summary>
    private float secondaryWeaponRemainCount;

    /// <summary>
    /// Weapon id to summed damage; cleared on every Init, including restores, and never saved.
    /// </summary>
    private Dictionary<string, int> damagePerClasses;

    /// <summary>
    /// Item id to pickup count; the capacity constant only pre-sizes the dictionary.
    /// </summary>
    private Dictionary<string, int> gainItems;

    private bool playing;

    private float comboTimer;

    private float primaryComboTimer;

    private float secondaryComboTimer;

    private bool isCombo;

    private bool isPrimaryCombo;

    private bool isSecondaryCombo;

    private int combo;

    private int primaryCombo;

    private int secondaryCombo;

    /// <summary>
    /// The saved fields form the snapshot written by SaveIntermediateStageScore and read back by
    /// LoadIntermediateStageScore; total damage, per-weapon damage, assistant deaths and items are
    /// not part of it.
    /// </summary>
    private int savedReviveCount;

    private float savedPlayTime;

    private int savedPrimaryWeaponUseCount;

    private int savedSecondaryWeaponUseCount;

    private int savedMaxCombo;

    private int savedPrimaryMaxCombo;

    private int savedSecondaryMaxCombo;

    private int savedExp;

    private float savedMoveDistance;

    private int savedPullBackCount;

    private int savedPoisonCount;

    private int savedSpiderWebCount;

    private int savedDashJetSkiSoldierKillCount;

    private int savedStopShootingPascalLaserCount;

    private string savedSecondaryWeaponId;

    private const int ITEM_CAPACITY = 100;

    /// <summary>
    /// Hit id to number of repeat hits, since the first hit stores 0; the entry count gives
    /// distinct hit ids.
    /// </summary>
    private Dictionary<int, int> primaryWeaponHitIds = new Dictionary<int, int>();

    private Dictionary<int, int> secondaryWeaponHitIds = new Dictionary<int, int>();

    private Dictionary<int, int> savedPrimaryWeaponHitIds = new Dictionary<int, int>();

    private Dictionary<int, int> savedSecondaryWeaponHitIds = new Dictionary<int, int>();

    private void Awake()
    {
        // Both dictionaries exist only after Awake, so Init and the item and damage methods rely
        // on Awake having run first.
        gainItems = new Dictionary<string, int>(ITEM_CAPACITY);
        damagePerClasses = new Dictionary<string, int>();
    }

    private void Update()
    {
        // Play time, and boss rush clear time with it, advance only while isPlaying was last set
        // true.
        if (playing)
        {
            playTime += Time.deltaTime;
            if (Global.Instance.isBossRushMode)
            {
                BossRushManager.Instance.clearTime += Time.deltaTime;
            }
        }

        // Each chain times out on its own; expiry only clears the flag, and the count stays until
        // the next hit on that chain resets it to 1.
        if (isCombo)
        {
            comboTimer -= Time.deltaTime;
            if (comboTimer <= 0f)
            {
                isCombo = false;
            }
        }

        if (isPrimaryCombo)
        {
            primaryComboTimer -= Time.deltaTime;
            if (primaryComboTimer <= 0f)
            {
                isPrimaryCombo = false;
            }
        }

        if (isSecondaryCombo)
        {
            secondaryComboTimer -= Time.deltaTime;
            if (secondaryComboTimer <= 0f)
            {
                isSecondaryCombo = false;
            }
        }
    }

    public void Init(bool isExistPrevIntermediateStage, int retryCount)
    {
        // Cancels any Invoke calls still pending on this component before the state is reset.
        CancelInvoke();
        playing = false;
        isCombo = false;
        isPrimaryCombo = false;
        isSecondaryCombo = false;
        combo = 0;
        primaryCombo = 0;
        secondaryCombo = 0;
        // These per-attempt values reset on every Init, whether or not a snapshot is restored.
        givenTotalDamage = 0;
        givenDamageCount = 0;
        assistantEnemyDieCount = 0;
        damagePerClasses.Clear();
        levelUpCount = 0;
        if (isExistPrevIntermediateStage)
        {
            LoadIntermediateStageScore();
            // Zero retries means the first attempt after restoring: the secondary weapon is
            // refilled if it recharges or differs from the weapon recorded in the snapshot,
            // otherwise the carried count is kept, and the result is pushed to WeaponManager. On a
            // retry the collected items are dropped and the count is not pushed.
            if (retryCount == 0)
            {
                if (SceneSingleton<WeaponManager>.Instance.secondaryWeaponRechargeable ||
                    savedSecondaryWeaponId != SceneSingleton<WeaponManager>.Instance.GetSecondaryWeaponId())
                {
                    secondaryWeaponRemainCount = SceneSingleton<WeaponManager>.Instance.secondaryWeaponMaxCount;
                }

                SceneSingleton<WeaponManager>.Instance.SetSecondaryWeaponFireCount(secondaryWeaponRemainCount);
            }
            else
            {
                RemoveItems();
            }

            // Returning here skips the full zeroing below so restored totals stay intact.
            return;
        }

        // Fresh start: every run total, hit id table and item count is zeroed and the secondary
        // weapon is set to its maximum.
        reviveCount = 0;
        playTime = 0.0f;
        prevStagePlayTime = 0.0f;
        primaryWeaponUseCount = 0;
        secondaryWeaponUseCount = 0;
        maxCombo = 0;
        primaryMaxCombo = 0;
        secondaryMaxCombo = 0;
        moveDistance = 0.0f;
        exp = 0;
        pullBackCount = 0;
        primaryWeaponHitIds.Clear();
        secondaryWeaponHitIds.Clear();
        poisonCount = 0;
        spiderWebCount = 0;
        dashJetSkiSoldierKillCount = 0;
        stopShootingPascalLaserCount = 0;
        RemoveItems();
        secondaryWeaponRemainCount = SceneSingleton<WeaponManager>.Instance.secondaryWeaponMaxCount;
    }

    public void AddSpiderWebCount()
    {
        spiderWebCount++;
    }

    public bool isPlaying
    {
        set => playing = value;
    }

    /// <summary>
    /// Set by SaveItemsAndExp from the level-ups Global reports, and reset by Init.
    /// </summary>
    public int levelUpCount { get; private set; }

    public int Exp()
    {
        // The raw exp field is left unchanged; only the returned value goes through the helmet
        // modifier.
        return HelmetEffectManager.Instance.GetIncreasedExp(exp);
    }

    public void SetSecondaryWeaponRemainCount(float value)
    {
        secondaryWeaponRemainCount = value;
    }

    public void AddMoveDistance(Vector3 distance)
    {
        // Sums absolute x and y movement and ignores z; a step of (3, -4, 0) adds 7.
        float num = Mathf.Abs(distance.x) + Mathf.Abs(distance.y);
        moveDistance += num;
        if (Global.Instance.isBossRushMode)
        {
            BossRushManager.Instance.moveDistance += num;
        }
    }

    public void AddReviveCount()
    {
        reviveCount++;
    }

    public void AddPullBackCount()
    {
        pullBackCount++;
    }

    public void AssistantEnemyDie()
    {
        assistantEnemyDieCount++;
    }

    public void AddDashJetSkiSoldierKillCount()
    {
        dashJetSkiSoldierKillCount++;
    }

    public void AddStopShootingPascalLaserCount()
    {
        stopShootingPascalLaserCount++;
    }

    public void AddSecondaryWeaponUseCount()
    {
        secondaryWeaponUseCount++;
    }

    public void AddPrimaryWeaponUseCount()
    {
        primaryWeaponUseCount++;
        if (Global.Instance.isBossRushMode)
        {
            BossRushManager.Instance.bombsUsed += 1;
        }
    }

    /// <summary>
    /// Clears the target first so it mirrors the source exactly; the two dictionaries stay separate
    /// objects, so later hits do not change the copy.
    /// </summary>
    private void CopyDicionary(Dictionary<int, int> original, Dictionary<int, int> clone)
    {
        clone.Clear();
        using Dictionary<int, int>.Enumerator enumerator = original.GetEnumerator();
        while (enumerator.MoveNext())
        {
            clone.Add(enumerator.Current.Key, enumerator.Current.Value);
        }
    }

    public void SaveIntermediateStageScore()
    {
        savedReviveCount = reviveCount;
        savedPlayTime = playTime;
        savedPrimaryWeaponUseCount = primaryWeaponUseCount;
        savedSecondaryWeaponUseCount = secondaryWeaponUseCount;
        savedMaxCombo = maxCombo;
        savedPrimaryMaxCombo = primaryMaxCombo;
        savedSecondaryMaxCombo = secondaryMaxCombo;
        savedExp = exp;
        savedMoveDistance = moveDistance;
        savedPullBackCount = pullBackCount;
        savedPoisonCount = poisonCount;
        savedSpiderWebCount = spiderWebCount;
        savedDashJetSkiSoldierKillCount = dashJetSkiSoldierKillCount;
        savedStopShootingPascalLaserCount = stopShootingPascalLaserCount;
        CopyDicionary(primaryWeaponHitIds, savedPrimaryWeaponHitIds);
        CopyDicionary(secondaryWeaponHitIds, savedSecondaryWeaponHitIds);
        // Recording the weapon id lets Init detect that the secondary weapon changed since this
        // snapshot.
        savedSecondaryWeaponId = SceneSingleton<WeaponManager>.Instance.GetSecondaryWeaponId();
    }

    private void LoadIntermediateStageScore()
    {
        reviveCount = savedReviveCount;
        playTime = savedPlayTime;
        // Both fields start from the snapshot time, so playTime minus prevStagePlayTime is the
        // time spent since the restore.
        prevStagePlayTime = savedPlayTime;
        primaryWeaponUseCount = savedPrimaryWeaponUseCount;
        secondaryWeaponUseCount = savedSecondaryWeaponUseCount;
        maxCombo = savedMaxCombo;
        primaryMaxCombo = savedPrimaryMaxCombo;
        secondaryMaxCombo = savedSecondaryMaxCombo;
        exp = savedExp;
        moveDistance = savedMoveDistance;
        pullBackCount = savedPullBackCount;
        poisonCount = savedPoisonCount;
        spiderWebCount = savedSpiderWebCount;
        dashJetSkiSoldierKillCount = savedDashJetSkiSoldierKillCount;
        stopShootingPascalLaserCount = savedStopShootingPascalLaserCount;
        CopyDicionary(savedPrimaryWeaponHitIds, primaryWeaponHitIds);
        CopyDicionary(savedSecondaryWeaponHitIds, secondaryWeaponHitIds);
    }

    private void AddDamagePerClasses(HitInfo info)
    {
        // Hits with id -1 or no weapon id are skipped here, though AddDamage has already added
        // them to the overall count, total and combos.
        if (info.HitId == -1 || string.IsNullOrEmpty(info.WeaponId))
        {
            return;
        }

        if (damagePerClasses.ContainsKey(info.WeaponId))
        {
            damagePerClasses[info.WeaponId] = damagePerClasses[info.WeaponId] +
                                                              info.Damage;
            return;
        }

        damagePerClasses[info.WeaponId] = info.Damage;
    }

    public int GetDamageByWeaponType(string weaponType)
    {
        int num = 0;
        using Dictionary<string, int>.Enumerator enumerator = damagePerClasses.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // Sums damage of every recorded weapon id whose GameData entry has the requested
            // weapon type.
            if (GameData.Instance.m_dicWeapon[enumerator.Current.Key].weaponType == weaponType)
            {
                num += enumerator.Current.Value;
            }
        }

        return num;
    }

    public int GetDamageBySpecialWeapon(string weaponId)
    {
        // Returns 0 for a weapon id that dealt no recorded damage.
        if (damagePerClasses.ContainsKey(weaponId))
        {
            return damagePerClasses[weaponId];
        }

        return 0;
    }

    public void AddPrimaryWeaponHitId(HitInfo info)
    {
        if (primaryWeaponHitIds.ContainsKey(info.HitId))
        {
            primaryWeaponHitIds[info.HitId]++;
            return;
        }

        // A first hit stores 0, so the value counts repeats: three hits with the same id leave 2.
        primaryWeaponHitIds[info.HitId] = 0;
    }

    public int GetSecondaryWeaponHitIdCount()
    {
        return secondaryWeaponHitIds.Count;
    }

    public int GetPrimaryWeaponHitIdCount()
    {
        return primaryWeaponHitIds.Count;
    }

    public void AddExp(int value)
    {
        exp += value;
    }

    public bool HasSchematic()
    {
        // Stops at the first collected item whose GameData type is Schematic; false when nothing
        // was collected.
        foreach (KeyValuePair<string, int> keyValuePair in gainItems)
        {
            if (GameData.Instance.items[keyValuePair.Key].itemType == "Schematic")
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds every collected item to Global with its count and leaves gainItems unchanged, then
    /// stores the level-ups from adding the helmet-adjusted exp; returns whether a schematic was
    /// among the items.
    /// </summary>
    public bool SaveItemsAndExp()
    {
        bool hasSchematic = false;
        foreach (KeyValuePair<string, int> keyValuePair in gainItems)
        {
            ItemInfo itemInfo = GameData.Instance.items[keyValuePair.Key];
            if (itemInfo.itemType == "Schematic")
            {
                hasSchematic = true;
            }

            Global.Instance.AddItem(itemInfo, keyValuePair.Key, keyValuePair.Value);
        }

        levelUpCount = Global.Instance.IncreaseExp(Exp());
        return hasSchematic;
    }

    /// <summary>
    /// Every hit extends the overall chain and one of the primary or secondary chains, each reset
    /// to 2 seconds; returns the overall count. Hits at 0, 1.5 and 3.0 seconds give 1, 2, 3, since
    /// the timer restarted at 1.5 and runs until 3.5. A lone hit sets the count to 1 without
    /// touching maxCombo, so maxCombo stays 0 until a second hit lands within the window, and the
    /// Combo log grows only on those continued hits.
    /// </summary>
    public int AddDamage(HitInfo info)
    {
        givenDamageCount++;
        givenTotalDamage += info.Damage;
        if (isCombo)
        {
            combo++;
            maxCombo = Mathf.Max(maxCombo, combo);
            Global.Instance.IncreaseLog("Combo", 1);
        }
        else
        {
            combo = 1;
        }

        isCombo = true;
        comboTimer = 2f;
        if (info.IsPrimary)
        {
            if (isPrimaryCombo)
            {
                primaryCombo++;
                primaryMaxCombo = Mathf.Max(primaryMaxCombo, primaryCombo);
            }
            else
            {
                primaryCombo = 1;
            }

            isPrimaryCombo = true;
            primaryComboTimer = 2f;
        }

        // Exactly one of the two weapon chains advances per hit, decided by IsPrimary.
        if (!info.IsPrimary)
        {
            if (isSecondaryCombo)
            {
                secondaryCombo++;
                secondaryMaxCombo = Mathf.Max(secondaryMaxCombo, secondaryCombo);
            }
            else
            {
                secondaryCombo = 1;
            }

            isSecondaryCombo = true;
            secondaryComboTimer = 2f;
        }

        // Per-weapon damage is recorded after the combo update and does not affect the returned
        // count.
        AddDamagePerClasses(info);
        return combo;
    }

    public void AddSecondaryWeaponHitId(HitInfo info)
    {
        if (secondaryWeaponHitIds.ContainsKey(info.HitId))
        {
            secondaryWeaponHitIds[info.HitId]++;
            return;
        }

        // Same counting as the primary table: the first hit stores 0 and later hits add one.
        secondaryWeaponHitIds[info.HitId] = 0;
    }

    public void AddPoisonCount()
    {
        poisonCount++;
    }

    public void RemoveItems()
    {
        gainItems.Clear();
    }

    public void AddItem(string itemId)
    {
        if (gainItems.ContainsKey(itemId))
        {
            gainItems[itemId]++;
            return;
        }

        // New ids start at 1; an id collected again adds one to its count.
        gainItems.Add(itemId, 1);
    }

    public int GetItemCount(string itemId)
    {
        if (!gainItems.ContainsKey(itemId))
        {
            return 0;
        }

        return gainItems[itemId];
    }

    public int GetItemTotalCount()
    {
        int num = 0;
        using Dictionary<string, int>.Enumerator enumerator = gainItems.GetEnumerator();
        while (enumerator.MoveNext())
        {
            num += enumerator.Current.Value;
        }

        return num;
    }

    /// <summary>
    /// Hands out the live dictionary, so changes made by the caller alter the stored items.
    /// </summary>
    public Dictionary<string, int> GetItems()
    {
        return gainItems;
    }

    public int GetPrimaryWeaponUseCount()
    {
        return primaryWeaponUseCount;
    }

    public int GetPlayTimeToFloor()
    {
        // Drops the fraction: 59.9 seconds reads as 59.
        return Mathf.FloorToInt(playTime);
    }

    public int GetSecondaryWeaponUseCount()
    {
        return secondaryWeaponUseCount;
    }

    public int GetSecondaryMaxCombo()
    {
        return secondaryMaxCombo;
    }

    public int GetMaxCombo()
    {
        return maxCombo;
    }

    public int GetPrimaryMaxCombo()
    {
        return primaryMaxCombo;
    }

    public int GetSpiderWebCount()
    {
        return spiderWebCount;
    }

    public int GetGivenDamageCount()
    {
        return givenDamageCount;
    }

    public int GetAssistantEnemyDieCount()
    {
        return assistantEnemyDieCount;
    }

    public int GetStopShootingPascalLaserCount()
    {
        return stopShootingPascalLaserCount;
    }

    /// <summary>
    /// Unlike HasSchematic, adds up the counts, so two copies of one schematic give 2.
    /// </summary>
    public int GetGainSchematicCount()
    {
        int num = 0;
        using Dictionary<string, int>.Enumerator enumerator = gainItems.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (GameData.Instance.items[enumerator.Current.Key].itemType == "Schematic")
            {
                num += enumerator.Current.Value;
            }
        }

        return num;
    }

    public int GetGivenTotalDamage()
    {
        return givenTotalDamage;
    }

    public float GetMoveDistance()
    {
        // The stored sum is scaled by 4 only when read; the BossRushManager total receives the
        // unscaled value.
        return moveDistance * 4f;
    }

    public int GetPullBackCount()
    {
        return pullBackCount;
    }

    public int GetReviveCount()
    {
        return reviveCount;
    }

    public int GetPoisonCount()
    {
        return poisonCount;
    }

    public int GetDashJetSkiSoldierKillCount()
    {
        return dashJetSkiSoldierKillCount;
    }

    public int GetPrevStagePlayTimeToFloor()
    {
        // Floors the play time carried in at the last restore, e.g. 120.7 reads as 120.
        return Mathf.FloorToInt(prevStagePlayTime);
    }
}
