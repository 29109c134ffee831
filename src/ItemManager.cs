/*
 * Plans and spawns item drops for a stage's enemy. Init, or SetItemPoolAndDropInfo, which runs the
 * same steps, clears the object pool and loads a prefab for every stage drop entry. It then fills
 * three queues (normal hit, damaged hit and death), first with already-obtained items and then
 * with weighted random picks, and tells the enemy how many drops of each kind to expect. The Start
 * methods later take one queued entry at a time from the front and launch a pooled object through
 * StartItem. The count methods walk the pool's children to see what is still active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using GameDB.Ex;

public class ItemManager : SceneSingleton<ItemManager>
{
    public ObjectPool objectPool;

    /// <summary>
    /// Drop queues, consumed from index 0. They stay null until Init or SetItemPoolAndDropInfo
    /// runs, which is why every Start method checks for null.
    /// </summary>
    List<ItemDropInfo> normalItemListToDrop;
    List<ItemDropInfo> damagedItemListToDrop;
    List<ItemDropInfo> dieItemListToDrop;

    /// <summary>
    /// Sum of each event's weights over the selectable drop entries. It is rebuilt on every Init
    /// and is the upper bound of that event's weighted roll.
    /// </summary>
    int normalItemProbTotalWeight = 0;
    int damagedItemProbTotalWeight = 0;
    int dieItemProbTotalWeight = 0;

    /// <summary>
    /// Motion values DropPlayerItems uses when it drops the player's held items back into the
    /// stage.
    /// </summary>
    const float HIT_MOTION_MIN_HEIGHT = 0.3f;
    const float HIT_MOTION_MAX_HEIGHT = 2.5f;
    const float HIT_MOTION_HEIGHT_SPEED = 1.0f;

    public ItemManager()
    {
    }

    /// <summary>
    /// Takes the front of the death queue and launches it. It does nothing when the queue is null
    /// or empty, so calls beyond the planned count are ignored.
    /// </summary>
    public void StartDieItem(Vector3 position, ItemDropMotionInfo motionInfo)
    {
        if (dieItemListToDrop == null)
            return;
        if (dieItemListToDrop.Count == 0)
            return;
        StartItem(dieItemListToDrop[0].item, position, motionInfo, true);
        dieItemListToDrop.RemoveAt(0);
    }

    /// <summary>
    /// Same steps as StartHitItem, applied to the normal-hit queue.
    /// </summary>
    public void StartNormalHitItem(Vector3 position, ItemDropMotionInfo motionInfo)
    {
        if (normalItemListToDrop == null)
            return;
        if (normalItemListToDrop.Count == 0)
            return;
        StartItem(normalItemListToDrop[0].item, position, motionInfo, true);
        normalItemListToDrop.RemoveAt(0);
    }

    /// <summary>
    /// Deactivates every pooled child and clears the pool's entries; Reset performs the same two
    /// steps.
    /// </summary>
    public void ResetItemPool()
    {
        Utils.DeactiveChildrens(objectPool.transform);
        objectPool.RemoveAllEntry();
    }

    public void Reset()
    {
        Utils.DeactiveChildrens(objectPool.transform);
        objectPool.RemoveAllEntry();
    }

    /// <summary>
    /// The caller's motion values are read at once inside StartItem, so one ItemDropMotionInfo can
    /// be passed to many calls.
    /// </summary>
    public void StartHitItem(Vector3 position, ItemDropMotionInfo motionInfo)
    {
        if (normalItemListToDrop == null)
            return;
        if (normalItemListToDrop.Count == 0)
            return;
        StartItem(normalItemListToDrop[0].item, position, motionInfo, true);
        normalItemListToDrop.RemoveAt(0);
    }

    /// <summary>
    /// Spreads a configured count by ItemFallRandomPercent in both directions. With 10 and 0.2,
    /// rangeCount is 2, and the integer Random.Range(8, 13) returns 8 to 12; its upper bound is
    /// exclusive, hence the +1. The rolled value then passes through
    /// HelmetEffectManager.GetIncreasedItemCount.
    /// </summary>
    private int GetDropCountWithRandomRange(int dropCont)
    {
        int rangeCount = Mathf.RoundToInt(dropCont * GameData.Instance.m_etcInfo.ItemFallRandomPercent);
        dropCont = UnityEngine.Random.Range(dropCont - rangeCount, dropCont + rangeCount + 1);

        return HelmetEffectManager.Instance.GetIncreasedItemCount(dropCont);
    }

    public void Init(bool isExistPrevIntermediateStage, EnemyObject enemy)
    {
        // Clearing the pool first keeps prefabs and active items from an earlier stage from
        // carrying over.
        Reset();

        StageInfo stageInfo = GameData.Instance.m_dicStage[Global.Instance.stageId];
        // The lists must exist before SetMandatoryItem runs, because it appends to them; as a
        // result, mandatory entries sit at the front of each queue.
        normalItemListToDrop = new List<ItemDropInfo>();
        damagedItemListToDrop = new List<ItemDropInfo>();
        dieItemListToDrop = new List<ItemDropInfo>();
        int mandatoryNormalCount = 0;
        int mandatoryDamagedCount = 0;
        int mandatoryDieCount = 0;
        SetMandatoryItem(stageInfo, ref mandatoryNormalCount, ref mandatoryDamagedCount, ref mandatoryDieCount);

        int normalCount = GetDropCountWithRandomRange(stageInfo.NormalHitRewardCount);
        int damagedCount = GetDropCountWithRandomRange(stageInfo.DamagedHitRewardCount);
        int dieCount = GetDropCountWithRandomRange(stageInfo.DestroyedRewardCount);

        // The random counts leave out the mandatory items, so both are added together when telling
        // the enemy how many drops of each kind to expect.
        enemy.SetAndEnableItemDrop(normalCount + mandatoryNormalCount, damagedCount + mandatoryDamagedCount, dieCount + mandatoryDieCount);

        normalItemProbTotalWeight = 0;
        damagedItemProbTotalWeight = 0;
        dieItemProbTotalWeight = 0;

        // Indexed like stageInfo.dropItem. Entries left null here are skipped by the weighted
        // rolls below.
        ItemDropInfo[] itemPool = new ItemDropInfo[stageInfo.dropItem.Length];

        // Non-schematic prefabs get enough pooled copies for the largest random count, while each
        // schematic entry adds one copy of the shared Schematic prefab. Pool entries are added
        // before the skip checks, so already-obtained items, which come back as mandatory drops,
        // still have prefabs loaded.
        int maxDropCont = Mathf.Max(normalCount, damagedCount, dieCount);
        for (int i = 0; i < stageInfo.dropItem.Length; i++)
        {
            ItemDropInfo info = GameData.Instance.m_dicItemDrop[stageInfo.dropItem[i]];

            if (GameData.Instance.items[info.item].itemType == "Schematic")
            {
                objectPool.AddEntry(Resources.Load<GameObject>("Items/Prefabs/Schematic"), 1);
            }
            else
            {
                objectPool.AddEntry(Resources.Load<GameObject>("Items/Prefabs/" + info.item), maxDropCont);
            }

            // Already-obtained items stay out of the random pool; SetMandatoryItem has already
            // queued the ones that qualify.
            if (info.AlreadyObtainedByPlayer)
                continue;

            // While the stage has zero clears, fixed entries are kept out of the random picks.
            bool isExistRewardedAdsButton = (Global.Instance.GetStageTotalClearCount(Global.Instance.stageId) == 0);
            if (info.isFixed && isExistRewardedAdsButton)
                continue;

            itemPool[i] = info;

            normalItemProbTotalWeight += info.NormalHitProb;
            damagedItemProbTotalWeight += info.DamagedHitProb;
            dieItemProbTotalWeight += info.DestroyedProb;
        }

        int selectedProb;
        for (int i = 0; i < normalCount; i++)
        {
            // Weighted pick: the roll is walked down the entries, subtracting each weight until
            // one exceeds what remains. With weights 3, 0 and 5 (total 8) and Random.value 0.5,
            // the roll is 4. The first entry's 3 ≤ 4 leaves 1, the zero-weight entry is skipped,
            // and 5 > 1 picks the third. Random.value can be 1.0, which makes the roll equal the
            // total, and a total of 0 matches nothing. In either case nothing is added, and the
            // queue ends up shorter than normalCount.
            selectedProb = (int)(UnityEngine.Random.value * normalItemProbTotalWeight);
            for (int j = 0; j < itemPool.Length; j++)
            {
                ItemDropInfo info = itemPool[j];
                if (info == null || info.NormalHitProb == 0)
                    continue;
                if (info.NormalHitProb <= selectedProb)
                {
                    selectedProb -= info.NormalHitProb;
                }
                else
                {
                    normalItemListToDrop.Add(info);
                    break;
                }
            }
        }

        for (int i = 0; i < damagedCount; i++)
        {
            // Same weighted pick, using DamagedHitProb and its total.
            selectedProb = (int)(UnityEngine.Random.value * damagedItemProbTotalWeight);
            for (int j = 0; j < itemPool.Length; j++)
            {
                ItemDropInfo info = itemPool[j];
                if (info == null || info.DamagedHitProb == 0)
                    continue;
                if (info.DamagedHitProb <= selectedProb)
                {
                    selectedProb -= info.DamagedHitProb;
                }
                else
                {
                    damagedItemListToDrop.Add(info);
                    break;
                }
            }
        }

        for (int i = 0; i < dieCount; i++)
        {
            // Same weighted pick, using DestroyedProb and its total.
            selectedProb = (int)(UnityEngine.Random.value * dieItemProbTotalWeight);
            for (int j = 0; j < itemPool.Length; j++)
            {
                ItemDropInfo info = itemPool[j];
                if (info == null || info.DestroyedProb == 0)
                    continue;
                if (info.DestroyedProb <= selectedProb)
                {
                    selectedProb -= info.DestroyedProb;
                }
                else
                {
                    dieItemListToDrop.Add(info);
                    break;
                }
            }
        }

        // Shuffling mixes the front-loaded mandatory items in with the random picks. The death
        // queue is not shuffled, so its mandatory entries are always dropped first.
        if (mandatoryNormalCount > 0)
            Utils.Shuffle(normalItemListToDrop);
        if (mandatoryDamagedCount > 0)
            Utils.Shuffle(damagedItemListToDrop);

        // After an intermediate stage, pool entries are also added for the items the player still
        // holds, so those items have pooled objects when they are launched.
        if (isExistPrevIntermediateStage)
        {
            AddPlayerItems();
        }

        SceneSingleton<StageManager>.Instance.OffGainSchematicCount();
    }

    /// <summary>
    /// Flags every Item directly under the pool for automatic pickup, whether active or not;
    /// children without an Item component are skipped.
    /// </summary>
    public void AutoObtainAllItems()
    {
        foreach (Transform eachItem in objectPool.transform)
        {
            Item item = eachItem.GetComponent<Item>();
            if (item != null)
                item.SetAutoObtain(true);
        }
    }

    /// <summary>
    /// Launches one object per unit of each held item from position, then empties the held items.
    /// One ItemDropMotionInfo is reused across launches; StartItem copies its float fields into
    /// Item.Init at once, so later changes do not affect earlier items.
    /// </summary>
    public void DropPlayerItems(Vector3 position)
    {
        ItemDropMotionInfo itemDropMotionInfo = new ItemDropMotionInfo();

        var unUsedItems = Singleton<StageScoreManager>.Instance.GetItems();
        foreach (var unUsedItem in unUsedItems)
        {
            for (int i = 0; i < unUsedItem.Value; i++)
            {
                // By position, SetMotion receives height 0.3, speed 2.5 and heightSpeed 1.0, and
                // keeps its default 0–360 angle range.
                itemDropMotionInfo.SetMotion(HIT_MOTION_MIN_HEIGHT, HIT_MOTION_MAX_HEIGHT, HIT_MOTION_HEIGHT_SPEED);
                itemDropMotionInfo.heightSpeed = 1.0f;
                // Passing false means StartItem never calls SetAutoObtain(false) for these items.
                StartItem(unUsedItem.Key, position, itemDropMotionInfo, false);
            }
        }

        Singleton<StageScoreManager>.Instance.RemoveItems();
        SceneSingleton<StageManager>.Instance.OffGainSchematicCount();
    }

    /// <summary>
    /// Registers pool entries sized by each held item's quantity. schematicCount goes up once per
    /// schematic entry, not per unit: three units under one schematic key add three pooled copies
    /// but count 1.
    /// </summary>
    private void AddPlayerItems()
    {
        int schematicCount = 0;
        var unUsedItems = Singleton<StageScoreManager>.Instance.GetItems();
        foreach (var unUsedItem in unUsedItems)
        {
            if (GameData.Instance.items[unUsedItem.Key].itemType == "Schematic")
            {
                objectPool.AddEntry(Resources.Load<GameObject>("Items/Prefabs/Schematic"), unUsedItem.Value);
                schematicCount++;
            }
            else
            {
                objectPool.AddEntry(Resources.Load<GameObject>("Items/Prefabs/" + unUsedItem.Key), unUsedItem.Value);
            }
        }

        SceneSingleton<StageManager>.Instance.SetGainSchematicCount(schematicCount);
    }

    /// <summary>
    /// Counts pool children whose own active flag is set; the parent's activity is not considered.
    /// GetActiveObjectCount performs the same count.
    /// </summary>
    public int GetRemainedItemCount()
    {
        var remainedItemCount = 0;
        foreach (Transform eachObject in objectPool.transform)
        {
            if (eachObject.gameObject.activeSelf)
                remainedItemCount++;
        }
        return remainedItemCount;
    }

    /// <summary>
    /// Same steps as StartItem.
    /// </summary>
    public void LaunchItem(string itemId, Vector3 position, ItemDropMotionInfo motionInfo, bool autoOptainIfShootingStage)
    {
        GameObject targetObject;
        if (GameData.Instance.items[itemId].itemType == "Schematic")
        {
            targetObject = objectPool.GetObjectForType("Schematic");
            targetObject.name = itemId;
        }
        else
        {
            targetObject = objectPool.GetObjectForType(itemId);
        }
        Item item = targetObject.GetComponent<Item>();

        float angle = UnityEngine.Random.Range(motionInfo.angle1, motionInfo.angle2);
        Vector3 dir = Utils.AngleToDirection(angle);
        item.Init(position, dir, motionInfo.speed, motionInfo.height, motionInfo.heightSpeed);
        if (autoOptainIfShootingStage && SceneSingleton<StageManager>.Instance.stageTheme == StageManager.StageTheme.Shooting)
            item.SetAutoObtain(false);
    }

    /// <summary>
    /// Same loop as AutoObtainAllItems.
    /// </summary>
    public void ObtainAllDropItems()
    {
        foreach (Transform eachItem in objectPool.transform)
        {
            Item item = eachItem.GetComponent<Item>();
            if (item != null)
                item.SetAutoObtain(true);
        }
    }

    /// <summary>
    /// Same flow as DropPlayerItems with its own fixed motion values: every held unit is launched
    /// from position, then the held items are cleared.
    /// </summary>
    public void ScatterPlayerItems(Vector3 position)
    {
        ItemDropMotionInfo itemDropMotionInfo = new ItemDropMotionInfo();

        var unUsedItems = Singleton<StageScoreManager>.Instance.GetItems();
        foreach (var unUsedItem in unUsedItems)
        {
            for (int i = 0; i < unUsedItem.Value; i++)
            {
                itemDropMotionInfo.SetMotion(-348f, -603f, -911f, 1364f, 1262f);
                itemDropMotionInfo.heightSpeed = 1264f;
                StartItem(unUsedItem.Key, position, itemDropMotionInfo, false);
            }
        }

        Singleton<StageScoreManager>.Instance.RemoveItems();
        SceneSingleton<StageManager>.Instance.OffGainSchematicCount();
    }

    /// <summary>
    /// Schematic items share the Schematic pool type, so the fetched object is renamed to the real
    /// item id; the schematic counters later look up the item type by that name. The float
    /// Random.Range includes both angle bounds, and Utils.AngleToDirection turns the angle into the
    /// launch direction.
    /// </summary>
    public void StartItem(string itemId, Vector3 position, ItemDropMotionInfo motionInfo, bool autoOptainIfShootingStage)
    {
        GameObject targetObject;
        if (GameData.Instance.items[itemId].itemType == "Schematic")
        {
            targetObject = objectPool.GetObjectForType("Schematic");
            targetObject.name = itemId;
        }
        else
        {
            targetObject = objectPool.GetObjectForType(itemId);
        }
        Item item = targetObject.GetComponent<Item>();

        float angle = UnityEngine.Random.Range(motionInfo.angle1, motionInfo.angle2);
        Vector3 dir = Utils.AngleToDirection(angle);
        item.Init(position, dir, motionInfo.speed, motionInfo.height, motionInfo.heightSpeed);
        // When the caller asks for it and the stage theme is Shooting, the item's auto-obtain flag
        // is turned off.
        if (autoOptainIfShootingStage && SceneSingleton<StageManager>.Instance.stageTheme == StageManager.StageTheme.Shooting)
            item.SetAutoObtain(false);
    }

    /// <summary>
    /// Runs exactly the steps of Init: resets the pool, plans the three queues, informs the enemy
    /// and optionally adds the player's held items.
    /// </summary>
    public void SetItemPoolAndDropInfo(bool isExistPrevIntermediateStage, EnemyObject enemy)
    {
        Reset();

        StageInfo stageInfo = GameData.Instance.m_dicStage[Global.Instance.stageId];
        normalItemListToDrop = new List<ItemDropInfo>();
        damagedItemListToDrop = new List<ItemDropInfo>();
        dieItemListToDrop = new List<ItemDropInfo>();
        int mandatoryNormalCount = 0;
        int mandatoryDamagedCount = 0;
        int mandatoryDieCount = 0;
        SetMandatoryItem(stageInfo, ref mandatoryNormalCount, ref mandatoryDamagedCount, ref mandatoryDieCount);

        int normalCount = GetDropCountWithRandomRange(stageInfo.NormalHitRewardCount);
        int damagedCount = GetDropCountWithRandomRange(stageInfo.DamagedHitRewardCount);
        int dieCount = GetDropCountWithRandomRange(stageInfo.DestroyedRewardCount);

        enemy.SetAndEnableItemDrop(normalCount + mandatoryNormalCount, damagedCount + mandatoryDamagedCount, dieCount + mandatoryDieCount);

        normalItemProbTotalWeight = 0;
        damagedItemProbTotalWeight = 0;
        dieItemProbTotalWeight = 0;

        ItemDropInfo[] itemPool = new ItemDropInfo[stageInfo.dropItem.Length];

        int maxDropCont = Mathf.Max(normalCount, damagedCount, dieCount);
        for (int i = 0; i < stageInfo.dropItem.Length; i++)
        {
            ItemDropInfo info = GameData.Instance.m_dicItemDrop[stageInfo.dropItem[i]];

            if (GameData.Instance.items[info.item].itemType == "Schematic")
            {
                objectPool.AddEntry(Resources.Load<GameObject>("Items/Prefabs/Schematic"), 1);
            }
            else
            {
                objectPool.AddEntry(Resources.Load<GameObject>("Items/Prefabs/" + info.item), maxDropCont);
            }

            if (info.AlreadyObtainedByPlayer)
                continue;

            bool isExistRewardedAdsButton = (Global.Instance.GetStageTotalClearCount(Global.Instance.stageId) == 0);
            if (info.isFixed && isExistRewardedAdsButton)
                continue;

            itemPool[i] = info;

            normalItemProbTotalWeight += info.NormalHitProb;
            damagedItemProbTotalWeight += info.DamagedHitProb;
            dieItemProbTotalWeight += info.DestroyedProb;
        }

        int selectedProb;
        for (int i = 0; i < normalCount; i++)
        {
            selectedProb = (int)(UnityEngine.Random.value * normalItemProbTotalWeight);
            for (int j = 0; j < itemPool.Length; j++)
            {
                ItemDropInfo info = itemPool[j];
                if (info == null || info.NormalHitProb == 0)
                    continue;
                if (info.NormalHitProb <= selectedProb)
                {
                    selectedProb -= info.NormalHitProb;
                }
                else
                {
                    normalItemListToDrop.Add(info);
                    break;
                }
            }
        }

        for (int i = 0; i < damagedCount; i++)
        {
            selectedProb = (int)(UnityEngine.Random.value * damagedItemProbTotalWeight);
            for (int j = 0; j < itemPool.Length; j++)
            {
                ItemDropInfo info = itemPool[j];
                if (info == null || info.DamagedHitProb == 0)
                    continue;
                if (info.DamagedHitProb <= selectedProb)
                {
                    selectedProb -= info.DamagedHitProb;
                }
                else
                {
                    damagedItemListToDrop.Add(info);
                    break;
                }
            }
        }

        for (int i = 0; i < dieCount; i++)
        {
            selectedProb = (int)(UnityEngine.Random.value * dieItemProbTotalWeight);
            for (int j = 0; j < itemPool.Length; j++)
            {
                ItemDropInfo info = itemPool[j];
                if (info == null || info.DestroyedProb == 0)
                    continue;
                if (info.DestroyedProb <= selectedProb)
                {
                    selectedProb -= info.DestroyedProb;
                }
                else
                {
                    dieItemListToDrop.Add(info);
                    break;
                }
            }
        }

        if (mandatoryNormalCount > 0)
            Utils.Shuffle(normalItemListToDrop);
        if (mandatoryDamagedCount > 0)
            Utils.Shuffle(damagedItemListToDrop);

        if (isExistPrevIntermediateStage)
        {
            AddPlayerItems();
        }

        SceneSingleton<StageManager>.Instance.OffGainSchematicCount();
    }

    /// <summary>
    /// Takes the front of the damaged-hit queue and launches it; DamagedHitItemDrop does the same.
    /// </summary>
    public void StartDamagedHitItem(Vector3 position, ItemDropMotionInfo motionInfo)
    {
        if (damagedItemListToDrop == null)
            return;
        if (damagedItemListToDrop.Count == 0)
            return;
        StartItem(damagedItemListToDrop[0].item, position, motionInfo, true);
        damagedItemListToDrop.RemoveAt(0);
    }

    /// <summary>
    /// Queues already-obtained drop entries as mandatory drops before any random picks, and counts
    /// them through the ref parameters. An entry goes into every queue whose weight for that event
    /// is above zero, so one entry can appear in up to three queues.
    /// </summary>
    private void SetMandatoryItem(StageInfo stageInfo, ref int normalCount, ref int damagedCount, ref int dieCount)
    {
        bool isExistRewardedAdsButton = (Global.Instance.GetStageTotalClearCount(Global.Instance.stageId) == 0);
        for (int i = 0; i < stageInfo.dropItem.Length; i++)
        {
            ItemDropInfo info = GameData.Instance.m_dicItemDrop[stageInfo.dropItem[i]];
            if (info.AlreadyObtainedByPlayer)
            {
                // Fixed entries are skipped once the stage has been cleared at least once.
                if (info.isFixed && !isExistRewardedAdsButton)
                    continue;

                if (info.NormalHitProb > 0)
                {
                    normalCount++;
                    normalItemListToDrop.Add(info);
                }

                if (info.DamagedHitProb > 0)
                {
                    damagedCount++;
                    damagedItemListToDrop.Add(info);
                }

                if (info.DestroyedProb > 0)
                {
                    dieCount++;
                    dieItemListToDrop.Add(info);
                }
            }
        }
    }

    public void DamagedHitItemDrop(Vector3 position, ItemDropMotionInfo motionInfo)
    {
        if (damagedItemListToDrop == null)
            return;
        if (damagedItemListToDrop.Count == 0)
            return;
        StartItem(damagedItemListToDrop[0].item, position, motionInfo, true);
        damagedItemListToDrop.RemoveAt(0);
    }

    /// <summary>
    /// Same steps as StartDieItem.
    /// </summary>
    public void StartDieItemDrop(Vector3 position, ItemDropMotionInfo motionInfo)
    {
        if (dieItemListToDrop == null)
            return;
        if (dieItemListToDrop.Count == 0)
            return;
        StartItem(dieItemListToDrop[0].item, position, motionInfo, true);
        dieItemListToDrop.RemoveAt(0);
    }

    /// <summary>
    /// Counts active pool children whose name maps to a Schematic item, which relies on StartItem
    /// renaming schematic objects to their item id. GetActiveSchematicCount performs the same
    /// count.
    /// </summary>
    public int GetRemainedSchematicCount()
    {
        var schematicCount = 0;
        foreach (Transform eachObject in objectPool.transform)
        {
            if (eachObject.gameObject.activeSelf && GameData.Instance.items[eachObject.name].itemType == "Schematic")
                schematicCount++;
        }
        return schematicCount;
    }

    /// <summary>
    /// Same count as GetRemainedItemCount.
    /// </summary>
    public int GetActiveObjectCount()
    {
        var remainedItemCount = 0;
        foreach (Transform eachObject in objectPool.transform)
        {
            if (eachObject.gameObject.activeSelf)
                remainedItemCount++;
        }
        return remainedItemCount;
    }

    public int GetActiveSchematicCount()
    {
        var schematicCount = 0;
        foreach (Transform eachObject in objectPool.transform)
        {
            if (eachObject.gameObject.activeSelf && GameData.Instance.items[eachObject.name].itemType == "Schematic")
                schematicCount++;
        }
        return schematicCount;
    }
}
