/*
 * Runs the main menu scene. Init resets state, starts the menu music, refreshes every badge viewer
 * and the stage list, and starts a coroutine that opens the scene door and picks a tab based on
 * how the player arrived. Once the door has opened and any menu dialogues have played,
 * FinishMenuDialogue queues popups, schedules the special pack event and sets isOpenMainMenu. That
 * flag lets Update check each frame for weapons whose development timer has run out. The daily box
 * button is kept current by a repeating Invoke and a coroutine that restarts itself. Many one-shot
 * flags live on Global.Instance and are cleared here after they are acted on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Public fields are scene references assigned in the Unity inspector; the private fields hold
/// per-session menu state.
/// </summary>
public class MainMenuManager : SceneSingleton<MainMenuManager>
{
    public static bool hasNewChapter = false;

    public AudioClip tapChangeClip;

    public RectTransform lowerMenuSelectMark;
    /// <summary>
    /// Indexed by tab index; GotoTab moves the mark only when the index is below this array's
    /// length.
    /// </summary>
    public Vector2[] lowerMenuSelectMarkPositionArray;

    public MenuCommunicationPanel communicationPanel;
    public Image helmetIconImage_UpperMenu;
    public DifficultyImageSetter characterImageSetter_UpperMenu;

    public HorizontalScroller tabScrollPanel;
    public StageScrollPanel stageScrollPanel;

    public NewMarkViewer shopTabExclamationMarkViewer;
    public MultiNewMarkViewer shopTabNewMarkViewer;

    public NewMarkViewer inventoryTabExclamationMarkViewer;
    public NewMarkViewer inventoryTabNewMarkViewer;
    public NewMarkViewer etcTabNewMarkViewer;
    public NewMarkViewer achievementMarkViewer;
    public NewMarkViewer primaryWeaponNewMark;
    public NewMarkViewer primaryWeaponUpgradeMark;
    public NewMarkViewer secondaryWeaponNewMark;
    public NewMarkViewer secondaryWeaponUpgradeMark;
    public NewMarkViewer helmetNewMark;

    public AudioClip outGameBgm;
    public HorizontalButton bonusStageHorizontalButton;
    public HorizontalButton cutSceneHorizontalButton;
    public HorizontalButton gameModeHorizontalButton;
    public HorizontalButton bossRushHorizontalButton;

    public InventoryMenuPanel inventoryMenuPanel;
    public WeaponPanel primaryWeaponPanel;
    public WeaponPanel secondaryWeaponPanel;

    public Animator upperMenuPanelAnimator;
    public Animator lowerMenuPanelAnimator;
    /// <summary>
    /// Stays false from Init until FinishMenuDialogue, so Update shows no weapon completion popups
    /// while the door opens or dialogues play.
    /// </summary>
    private bool isOpenMainMenu;
    private bool isUpperLowerMenuOpen;
    /// <summary>
    /// Despite the name, this reports whether opening was last requested. OpenUpperLowerMenus sets
    /// it true; CloseUpperLowerMenus and Init set it false.
    /// </summary>
    public bool isUpperLowerMenuAnimation { get { return isUpperLowerMenuOpen; } }

    public Button dailyBoxButton;
    public Text dailyBoxButtonBoxCount;
    public Text dailyBoxButtonTimerText;
    public Image dailyBoxExclamationMark;
    public DailyBoxPanel dailyBoxPanel;
    public NewMarkViewer dailyBoxButtonNewMark;
    public GameObject dailyBoxLockedObject;

    public GameObject specialPackEventGroupObject;
    
    public HelmetPanel helmetPanel;

    /// <summary>
    /// Reused every frame: Update clears it and then fills it with items to grant after weapons
    /// finish developing.
    /// </summary>
    private List<string> newItemIdList;
    /// <summary>
    /// Taken once in Init; Update reads weapon states from this dictionary rather than querying
    /// Global each frame.
    /// </summary>
    private Dictionary<string, WeaponSaveData> weaponSaveDataDicCache;
    private string loopWeaponId;
    private WeaponSaveData weaponSaveData;
    private WeaponInfo wInfoClone;
    /// <summary>
    /// One-shot request, set when a pack starts or the player comes from Title, and consumed by
    /// OpenSpecialPackPopupInStagePage.
    /// </summary>
    private bool isOpenSpecialPackPopup;
    /// <summary>
    /// True until the dialogue for entering the first Normal chapter is recorded; while true, the
    /// killer pack cannot start.
    /// </summary>
    private bool isFirstChapter;

    void Awake()
    {
        // Allocated in Awake so the list already exists before the first Update.
        newItemIdList = new List<string>();
    }

    public void Init()
    {
        // Clears coroutines and invokes left by an earlier Init, so a repeated call does not stack
        // a second door sequence, daily box timer or pack event.
        StopAllCoroutines();
        CancelInvoke();

        isOpenMainMenu = false;
        isUpperLowerMenuOpen = false;
        // Looks up the dialogue key "EnterChapter" followed by the first Normal chapter id.
        isFirstChapter = !Global.Instance.ContainOldMenuDialogue("EnterChapter" + GameData.Instance.GetFirstChapterId("Normal"));
        weaponSaveDataDicCache = Global.Instance.GetWeapons();

        GlobalUi.Instance.sceneLoader.SetMusicClip(outGameBgm);

        characterImageSetter_UpperMenu.Init();

        SetHelmetIcon();

        MainMenuPopupManager.Instance.Init();

        stageScrollPanel.Init();
        ResetShopWeaponMarks();
        RefreshShopTabMark();

        RefreshInventoryTabMark();
        RefreshAchievementMark();

        StartCoroutine(DisplayOpenDoor());
        InitDailyBoxNewMark();
        // Refreshes the daily box button text every half second, starting half a second from now.
        InvokeRepeating("ChangeDailyBoxButtonTimerText", 0.5f, 0.5f);


        isOpenSpecialPackPopup = false;
        RefreshSpecialPackSaleEvent();
        // Waits out the longest running pack sale, then hides the pack group if none can still
        // show.
        StartCoroutine(DisableSpecialPackSaleEvent());



        UnityAnalytics.Instance.CustomEvent("MainMenu");

        // Do not change order FunnelStep!!!
        Global.Instance.SetFunnelStep(Global.FunnelStep.MainMenu);
        Global.Instance.SetFunnelStep(Global.FunnelStep.FtueEnd);             
    }


    IEnumerator DisplayOpenDoor()
    {
        yield return new WaitForEndOfFrame();
        // The branches are tested in order and the first match wins. Each return path jumps
        // silently to tab 3, clicks the matching button and opens the door straight into
        // FinishMenuDialogue, which skips menu dialogues. Only the default path opens into
        // OnOpenDoorCompleted.
        if(GlobalUi.Instance.sceneLoader.prevSceneName == "BonusStage")
        {
            GotoTab(3, false);
            bonusStageHorizontalButton.ButtonClickWithoutTabChangeSound();
            // Waits one more frame end after the tab jump and button click so they take effect
            // before the door starts opening.
            yield return new WaitForEndOfFrame();
            GlobalUi.Instance.sceneLoader.OpenDoor(FinishMenuDialogue, 1f);
        }
        else if (Global.Instance.isViewCutSceneByMainMenu)
        {
            // Cleared before routing so the next visit to the menu takes the default path.
            Global.Instance.isViewCutSceneByMainMenu = false;
            GotoTab(3, false);
            cutSceneHorizontalButton.ButtonClickWithoutTabChangeSound();
            yield return new WaitForEndOfFrame();
            GlobalUi.Instance.sceneLoader.OpenDoor(FinishMenuDialogue, 1f);
        }
        else if (Global.Instance.isGameMode)
        {
            GotoTab(3, false);
            gameModeHorizontalButton.ButtonClickWithoutTabChangeSound();
            yield return new WaitForEndOfFrame();
            GlobalUi.Instance.sceneLoader.OpenDoor(FinishMenuDialogue, 1f);
            // Cleared only after the door opening has been requested.
            Global.Instance.isGameMode = false;
        }
        else if(Global.Instance.isBossRushMode)
        {
            GotoTab(3, false);
            bossRushHorizontalButton.ButtonClickWithoutTabChangeSound();
            yield return new WaitForEndOfFrame();
            GlobalUi.Instance.sceneLoader.OpenDoor(FinishMenuDialogue, 1f);
        }
        else
        {
            yield return new WaitForEndOfFrame();
            GlobalUi.Instance.sceneLoader.OpenDoor(OnOpenDoorCompleted, 1f);
        }
    }

    void OnOpenDoorCompleted()
    {
        // Plays the menu dialogues and calls FinishMenuDialogue when they are done.
        communicationPanel.StartMenuDialogues(FinishMenuDialogue);
    }

    void FinishMenuDialogue()
    {
        // Grows by 2.5 seconds for each popup shown below and is used to delay the pack event.
        float delay = 0;
        if (!string.IsNullOrEmpty(Global.Instance.bonusStageGainGoldPopupData))
        {
            MainMenuPopupManager.Instance.ShowUpperGoldIncreasePopup(Global.Instance.bonusStageGainGoldPopupData, 2.5f);
            // Emptied so the gold popup appears only once per bonus stage result.
            Global.Instance.bonusStageGainGoldPopupData = string.Empty;
            delay += 2.5f;
        }

        if(Global.Instance.isOpenBossRush)
        {
            Global.Instance.isOpenBossRush = false;
            NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.BossRush);
            RefreshEtcTabMark();
            // Formats Popup_BossRushOpen with the localized name of the chapter behind
            // resultBossrushId, then passes it through SelectPostPosition.
            string bossRushOpenPopupMessage = Utils.SelectPostPosition(string.Format(GameData.Instance.texts["Popup_BossRushOpen"],
                GameData.Instance.texts[GameData.Instance.m_dicChapter[GameData.Instance.m_dicBossRush[Global.Instance.resultBossrushId].chapterId].name]));
            MainMenuPopupManager.Instance.ShowUpperGoldIncreasePopup(bossRushOpenPopupMessage, 2.5f);
            delay += 2.5f;
        }
        else if(!Global.Instance.isOpenBossRushMenu)
        {
            if (int.Parse(GameData.Instance.m_dicBossRush["BossRush1"].chapterId) < int.Parse(Global.Instance.chapterId))
            {
                NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.BossRush);
                RefreshEtcTabMark();
            }
        }

        if (Global.Instance.isRateUsCondition)
        {
            Global.Instance.isRateUsCondition = false;
            // RateUsPopup is passed as the popup's callback, so the rating prompt follows this
            // message.
            MainMenuPopupManager.Instance.ShowUpperGoldIncreasePopup(GameData.Instance.texts["Popup_CanEnterChapter"], 2.5f, RateUsPopup);
            delay += 2.5f;
        }

        if(Global.Instance.isOpenMenuDialogue)
        {
            Global.Instance.isOpenMenuDialogue = false;
            // Raised by ResetShopWeaponMarks during Init when a new shop weapon mark is added.
            MainMenuPopupManager.Instance.ShowUpperGoldIncreasePopup(GameData.Instance.texts["Popup_NewShopWeapon"], 2.5f);
            delay += 2.5f;
        }

        // The pack event waits for the popups queued above, 2.5 seconds each, so their timing
        // follows one another. For example, a bonus stage's gold plus a rate-us popup gives a delay
        // of 5 seconds.
        Invoke("StartSpecialPackEvent", delay);

        // Set last, after the pack event has been scheduled; from here on Update starts polling
        // weapon development.
        isOpenMainMenu = true;
    }
    
    /// <summary>
    /// Each pack check is independent, so several packs can start in one call. A pack starts when
    /// its started flag is false and the clear count meets its threshold of 27, 16 or 4 stages. For
    /// example, 20 cleared stages with nothing started starts the Diego and Cobra packs.
    /// </summary>
    void StartSpecialPackEvent()
    {
        // The killer pack starts only on arrival from Title and only after the first chapter
        // dialogue is recorded.
        if (!Global.Instance.isKillerPackStarted && GlobalUi.Instance.sceneLoader.prevSceneName == "Title" && !isFirstChapter)
        {
            Global.Instance.StartKillerPack();
            isOpenSpecialPackPopup = true;
        }

        if (!Global.Instance.isUltimatePackStarted && Global.Instance.GetClearStageCount() >= 27)
        {
            Global.Instance.StartUltimatePack();
            isOpenSpecialPackPopup = true;
        }

        if (!Global.Instance.isDiegoPackStarted && Global.Instance.GetClearStageCount() >= 16)
        {
            Global.Instance.StartDiegoPack();
            isOpenSpecialPackPopup = true;
        }

        if (!Global.Instance.isCobraPackStarted && Global.Instance.GetClearStageCount() >= 4)
        {
            Global.Instance.StartCobraPack();
            isOpenSpecialPackPopup = true;
        }

        if (GlobalUi.Instance.sceneLoader.prevSceneName == "Title")
        {
            // Arriving from Title always requests the pack popup, even if no pack started.
            isOpenSpecialPackPopup = true;
        }

        OpenSpecialPackPopupInStagePage();
    }

    /// <summary>
    /// Runs once per request: the flag is cleared before the group is refreshed and the popup chain
    /// is tried.
    /// </summary>
    void OpenSpecialPackPopupInStagePage()
    {
        if(!isOpenSpecialPackPopup)
        {
            return;
        }
        isOpenSpecialPackPopup = false;
        RefreshSpecialPackSaleEvent();
        ShowSpecialPacksPopup();
    }


    /// <summary>
    /// Starts a priority chain: Ultimate, Diego, Rookie, Cobra, then Killer. The first pack that
    /// can show and passes its daily check is shown, and the chain stops there, so at most one pack
    /// popup appears per call.
    /// </summary>
    void ShowSpecialPacksPopup()
    {
        if (Global.Instance.CanShowUltimatePack() && Utils.CanShowPopupToday("UltimatePackPopup"))
        {
            GlobalUi.Instance.globalPopup.ShowUltimatePackPopupPanel(true);
            return;
        }
        ShowDiegoPackPopup();
    }
    
    void ShowDiegoPackPopup()
    {
        if (Global.Instance.CanShowDiegoPack() && Utils.CanShowPopupToday("DiegoPackPopup"))
        {
            GlobalUi.Instance.globalPopup.ShowDiegoPackPopupPanel(true);
            return;
        }
        ShowRookiePackPopup();
    }

    void ShowRookiePackPopup()
    {
        if (Global.Instance.CanShowRookiePack() && Utils.CanShowPopupToday("RookiePackPopup"))
        {
            GlobalUi.Instance.globalPopup.ShowRookiePackPopupPanel(true);
            return;
        }
        ShowCobraPackPopup();
    }

    void ShowCobraPackPopup()
    {
        if (Global.Instance.CanShowCobraPack() && Utils.CanShowPopupToday("CobraPackPopup"))
        {
            GlobalUi.Instance.globalPopup.ShowCobraPackPopupPanel(true);
            return;
        }
        ShowKillerPackPopup();
    }

    void ShowKillerPackPopup()
    {
        // Killer also requires fewer than 16 cleared stages, the same count at which the Diego
        // pack starts.
        if (Global.Instance.CanShowKillerPack() && Utils.CanShowPopupToday("KillerPackPopup") && Global.Instance.GetClearStageCount() < 16)
        {
            GlobalUi.Instance.globalPopup.ShowKillerPackPopupPanel(true);
        }

    }

    void RateUsPopup()
    {
        // Prompts only when the player has not rated yet or asked to be reminded.
        if (Global.Instance.rateUs == Global.RateUs.None || Global.Instance.rateUs == Global.RateUs.Remind)
            GlobalUi.Instance.globalPopup.ShowRatingPopupPanel();
    }



    public void StageSelected(string stageId)
    {
        StageInfo _stageInfo = GameData.Instance.m_dicStage[stageId];
        // The stage's unlockStageId decides entry; a blocked stage gets a message instead of the
        // entry popup.
        if (!Global.Instance.CanEnterStage(_stageInfo.unlockStageId))
        {
            MainMenuPopupManager.Instance.ShowUpperNormalPopup(GameData.Instance.texts["Popup_BlockEnterStage"]);
        }
        else
        {
            MainMenuPopupManager.Instance.ShowStageEnterPopup(stageId);
        }
    }

    /// <summary>
    /// Only packs that can currently show add a remaining time; the others stay at 0. If none can
    /// show, the coroutine ends without refreshing. For example, rookie 120 s and cobra 3600 s
    /// remaining gives a wait of 3600 s, after which the group is refreshed and hidden if nothing
    /// can show any more.
    /// </summary>
    IEnumerator DisableSpecialPackSaleEvent()
    {
        bool hasSpecialPack = false;
        bool hasRookiePack = false;
        bool hasCobraPack = false;
        bool hasDiegoPack = false;

        if (Global.Instance.CanShowRookiePack())
        {
            hasSpecialPack = true;
            hasRookiePack = true;
        }
        if (Global.Instance.CanShowCobraPack())
        {
            hasSpecialPack = true;
            hasCobraPack = true;
        }
        if (Global.Instance.CanShowDiegoPack())
        {
            hasSpecialPack = true;
            hasDiegoPack = true;
        }
        if (!hasSpecialPack)
        {
            yield break;
        }

        float rookiePackEventRemainSeconds = 0;
        float cobraPackEventRemainSeconds = 0;
        float diegoPackEventRemainSeconds = 0;
        if (hasRookiePack)
        {
            rookiePackEventRemainSeconds = (float)Utils.GetRemainTime(Global.Instance.rookiePackStartTime, GameData.Instance.m_etcInfo.rookiePackPeriod).TotalSeconds;
        }
        if (hasDiegoPack)
        {
            diegoPackEventRemainSeconds = (float)Utils.GetRemainTime(Global.Instance.diegoPackStartTime, GameData.Instance.m_etcInfo.diegoPackPeriod).TotalSeconds;
        }
        if (hasCobraPack)
        {
            cobraPackEventRemainSeconds = (float)Utils.GetRemainTime(Global.Instance.cobraPackStartTime, GameData.Instance.m_etcInfo.cobraPackPeriod).TotalSeconds;
        }

        float maxRemainSeconds = Mathf.Max(cobraPackEventRemainSeconds, rookiePackEventRemainSeconds, diegoPackEventRemainSeconds);
        yield return new WaitForSeconds(maxRemainSeconds);
        RefreshSpecialPackSaleEvent();
    }

    public void RefreshSpecialPackSaleEvent()
    {
        // Only the Rookie, Cobra and Diego packs decide whether the group is visible; Ultimate and
        // Killer have no effect on it.
        if (Global.Instance.CanShowRookiePack() || Global.Instance.CanShowCobraPack() || Global.Instance.CanShowDiegoPack())
        {
            specialPackEventGroupObject.SetActive(true);
        }
        else
        {
            specialPackEventGroupObject.SetActive(false);
        }
    }

    public void RefreshHelmets()
    {
        helmetPanel.Reset();
    }

    public void SetHelmetIcon()
    {
        helmetIconImage_UpperMenu.sprite = MainMenuLoadManager.Instance.GetSprite("Ui/HelmetIcons", Global.Instance.helmetIdForResourceLoad);
        // Runs after the sprite is assigned so the pivot component works on the new sprite.
        helmetIconImage_UpperMenu.GetComponent<AtlasPivotToPositionOnce>().Init();
    }

    /// <summary>
    /// Sends the weapon to the primary or secondary panel by its weaponType; any other type changes
    /// neither panel. Inventory icons are rebuilt only if the inventory panel is active.
    /// </summary>
    public void ChangeWeaponDirectly(string weaponId)
    {
        WeaponInfo _wi = GameData.Instance.m_dicWeapon[weaponId];
        if (_wi.weaponType == "Primary")
        {
            primaryWeaponPanel.ChangeSelectedWeapon(weaponId);
        }
        else if (_wi.weaponType == "Secondary")
        {
            secondaryWeaponPanel.ChangeSelectedWeapon(weaponId);
        }
        if (inventoryMenuPanel.gameObject.activeSelf)
            inventoryMenuPanel.SetWeaponIcons();
    }

    public void GotoTab(int tabIndex)
    {
        GotoTab(tabIndex, true);
    }

    /// <summary>
    /// The shop visit log, the sound and the mark move all happen only if the scroller accepted the
    /// tab. Tab 1 counts as a shop visit. Indices outside the mark position array leave the mark
    /// where it is.
    /// </summary>
    public void GotoTab(int tabIndex, bool withSound)
    {
        bool isTabScrollSuccess = tabScrollPanel.GotoTab(tabIndex);
        if (isTabScrollSuccess)
        {
            if (tabIndex == 1)
            {
                Global.Instance.IncreaseLog("VisitShop");
            }
            if (withSound)
                SoundManager.Instance.PlayEffect(tapChangeClip);
        }

        


        if (lowerMenuSelectMarkPositionArray.Length > tabIndex)
        {
            if (isTabScrollSuccess)
            {
                lowerMenuSelectMark.anchoredPosition = lowerMenuSelectMarkPositionArray[tabIndex];
            }
        }
    }
    
    /// <summary>
    /// Returns false and opens the cash shop when platinum coins are below fuelChargePerCoin.
    /// Otherwise it charges fuel, saves resources locally, then auto-saves to the cloud and returns
    /// true.
    /// </summary>
    public bool ChargeFuelByPlatinumCoin()
    {
        if (Global.Instance.platinumCoin < GameData.Instance.m_etcInfo.fuelChargePerCoin)
        {
            OnCashShopPopup();
            return false;
        }
        Global.Instance.ChargeFuelByPlatinumCoin();
        Global.Instance.SaveResources();
        NativeManager.Instance.SaveDataToCloud_Auto();
        return true;
    }

    public void RefreshAchievementMark()
    {
        achievementMarkViewer.Refresh();
    }



    public void OnSettingPopup()
    {
        MainMenuPopupManager.Instance.ShowSettingPopup();
    }

    public void OnServicesPopup()
    {
        MainMenuPopupManager.Instance.ShowServicesPopup();
    }

    public void OnDifficultyPopup()
    {
        MainMenuPopupManager.Instance.ShowDifficultyPopup();
    }

    public void OnCheatPopup()
    {
        MainMenuPopupManager.Instance.ShowCheatPopup();
    }

    public void OnCashShopPopup()
    {
        GlobalUi.Instance.globalPopup.ShowCashShopPopupPanel();
    }
    
    public void RefreshShopTabMark()
    {
        shopTabExclamationMarkViewer.Refresh();
        shopTabNewMarkViewer.Refresh();
    }

    public void RefreshInventoryTabMark()
    {
        inventoryTabExclamationMarkViewer.Refresh();
        inventoryTabNewMarkViewer.Refresh();
        RefreshInventoryMenuMark();
    }

    public void RefreshEtcTabMark()
    {
        etcTabNewMarkViewer.Refresh();
    }

    public void OnLockedChapterPopup()
    {
        MainMenuPopupManager.Instance.ShowUpperNormalPopup(GameData.Instance.texts["Popup_BlockEnterChapter"]);
    }

    void RefreshInventoryMenuMark()
    {
        primaryWeaponNewMark.Refresh();
        primaryWeaponUpgradeMark.Refresh();
        secondaryWeaponNewMark.Refresh();
        secondaryWeaponUpgradeMark.Refresh();
        helmetNewMark.Refresh();
    }

    /// <summary>
    /// Skipped until the "FirstGetMaterial" dialogue is recorded. Each shop weapon whose stage has
    /// been cleared at least once gets a mark unless it already has one, so repeated calls add no
    /// duplicates. Each new mark raises isOpenMenuDialogue, and FinishMenuDialogue later turns that
    /// into the new shop weapon popup.
    /// </summary>
    void ResetShopWeaponMarks()
    {
        if (!Global.Instance.ContainMenuDialogue("FirstGetMaterial"))
            return;

        Dictionary<string, ShopWeaponInfo>.Enumerator itr = GameData.Instance.m_dicShopWeapon.GetEnumerator();
        while (itr.MoveNext())
        {
            string weaponIdKey = itr.Current.Key;
            if (Global.Instance.GetStageTotalClearCount(itr.Current.Value.stageId) > 0)
            {
                if (!NewMarkManager.Instance.IsExist(NewMarkManager.NewIconMarkType.ShopWeapon, weaponIdKey))
                {
                    NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.ShopWeapon, weaponIdKey); // Shop Mark
                    Global.Instance.isOpenMenuDialogue = true; // OpenShopWeaponPopup
                }
            }
        }
    }

    //start upper,lower
    public void OpenUpperLowerMenus()
    {
        isUpperLowerMenuOpen = true;
        // A set trigger stays pending until the Animator consumes it, so any pending close trigger
        // is reset before open is set.
        upperMenuPanelAnimator.ResetTrigger(MetaData.TriggerCloseMenu);
        upperMenuPanelAnimator.SetTrigger(MetaData.TriggerOpenMenu);
        lowerMenuPanelAnimator.ResetTrigger(MetaData.TriggerCloseMenu);
        lowerMenuPanelAnimator.SetTrigger(MetaData.TriggerOpenMenu);
    }

    public void CloseUpperLowerMenus()
    {
        isUpperLowerMenuOpen = false;
        upperMenuPanelAnimator.SetTrigger(MetaData.TriggerCloseMenu);
        lowerMenuPanelAnimator.SetTrigger(MetaData.TriggerCloseMenu);
    }

    /// <summary>
    /// On each frame after the menu opens, finds developing weapons whose timer for the next
    /// upgrade level has run out. Each one is opened and gets an obtain popup, and its createItemId
    /// is queued only when nextUpgradeCount is 1. Queued items are then granted one each with a
    /// popup, items are saved once, and weapons are saved, marked and cloud-saved once if anything
    /// finished.
    /// </summary>
    void Update()
    {
        if (!isOpenMainMenu)
            return;

        bool _isWeaponDevelopComplete = false;
        newItemIdList.Clear();
        foreach (KeyValuePair<string, WeaponSaveData> itr in weaponSaveDataDicCache)
        {
            loopWeaponId = itr.Key;
            weaponSaveData = itr.Value;
            if (weaponSaveData.state == Global.WeaponState.Developing)
            {
                wInfoClone = GameData.Instance.m_dicWeapon[loopWeaponId];
                // The remaining time comes from the upgradeList entry at nextUpgradeCount,
                // measured from developStartTime.
                float limitTimeSeconds = (float)Utils.GetRemainTime(weaponSaveData.developStartTime,
                     GameData.Instance.m_dicWeapon[loopWeaponId].upgradeList[(int)weaponSaveData.nextUpgradeCount].time).TotalSeconds;
                if (limitTimeSeconds <= 0)
                {
                    Global.Instance.OpenWeapon(loopWeaponId);
                    if (!string.IsNullOrEmpty(wInfoClone.createItemId) && (int)weaponSaveData.nextUpgradeCount == 1)
                    {
                        newItemIdList.Add(wInfoClone.createItemId);
                    }
                    MainMenuPopupManager.Instance.ShowWeaponObtainPopup(loopWeaponId);
                    _isWeaponDevelopComplete = true;
                }
            }
        }

        for (int i = 0; i < newItemIdList.Count; ++i)
        {
            string itemId = newItemIdList[i];
            ItemInfo itemInfo = GameData.Instance.items[itemId];
            // Each queued item is granted one at a time; schematics get their own popup and other
            // items get a formatted gain message.
            Global.Instance.AddItem(itemInfo, itemId, 1);

            if (itemInfo.itemType == "Schematic")
            {
                MainMenuPopupManager.Instance.ShowSchematicPopup(itemId);
            }
            else
            {
                string message = Utils.SelectPostPosition(string.Format(GameData.Instance.texts["Popup_GainItem"], GameData.Instance.texts[itemInfo.name]));
                MainMenuPopupManager.Instance.ShowNormalPopup(message);
            }
        }

        if (newItemIdList.Count > 0)
        {
            Global.Instance.SaveItems();
        }


        if (_isWeaponDevelopComplete)
        {
            Global.Instance.SaveWeapons();
            RefreshInventoryTabMark();
            NativeManager.Instance.SaveDataToCloud_Auto();
        }
    }

    /// <summary>
    /// Until the "ClearStageRifleSoldiers" dialogue is recorded, the button shows a lock and a
    /// label made of the Normal floor prefix plus RifleSoldiers' stage level. If the daily box menu
    /// is not open, both texts are blanked. Otherwise the stored count is compared with the
    /// recomputed one; if it grew, for example from 0 to 1, resources are saved and a new mark is
    /// added. The charge timer is then started.
    /// </summary>
    public void InitDailyBoxNewMark()
    {
        if (!Global.Instance.ContainMenuDialogue("ClearStageRifleSoldiers"))
        {
            dailyBoxButtonTimerText.gameObject.SetActive(false);
            dailyBoxLockedObject.SetActive(true);
            dailyBoxExclamationMark.enabled = false;
            dailyBoxButtonBoxCount.text = GameData.Instance.texts["DifficultyFloorPrefix_Normal"] + GameData.Instance.m_dicStage["RifleSoldiers"].stageLevel;
            return;
        }
        else
        {
            dailyBoxButtonTimerText.gameObject.SetActive(true);
            dailyBoxLockedObject.SetActive(false);
        }

        if(!Global.Instance.isOpenDailyBoxMenu)
        {
            dailyBoxButtonBoxCount.text = string.Empty;
            dailyBoxButtonTimerText.text = string.Empty;
            return;
        }

        int newBoxCount = Global.Instance.dailyBoxCount;
        int recentBoxCount = Global.Instance.SetAndGetDailyBoxCount();
        if(newBoxCount < recentBoxCount)
        {
            Global.Instance.SaveResources();
            NewMarkManager.Instance.AddNewDailyBox();
            dailyBoxButtonNewMark.Refresh();
            RefreshShopTabMark();
        }
        StartDailyBoxNewMark();
    }
    
    public void StartDailyBoxNewMark()
    {
        // Stops by name, which matches the name-based StartCoroutine below, so only one timer runs
        // at a time.
        StopCoroutine("DisplayDailyBoxNewMark");

        // No timer runs while at least one box is waiting.
        if (Global.Instance.SetAndGetDailyBoxCount() >= 1)
        {
            return;
        }
        StartCoroutine("DisplayDailyBoxNewMark");
    }

    IEnumerator DisplayDailyBoxNewMark()
    {
        TimeSpan elapsed = Utils.GetElapsedTime(Global.Instance.dailyBoxChargeTime);
        int CHARGE_SEC = GameData.Instance.m_etcInfo.dailyBoxChargeTime;
        // Seconds until the next whole charge period since dailyBoxChargeTime. For example, a 3600
        // s period with 5000 s elapsed gives 5000 % 3600 = 1400, so 2200 s remain.
        int remainSec = CHARGE_SEC - (int)(elapsed.TotalSeconds % CHARGE_SEC);
        yield return new WaitForSeconds(remainSec);
        NewMarkManager.Instance.AddNewDailyBox();
        dailyBoxButtonNewMark.Refresh();
        RefreshShopTabMark();
        // Re-enters StartDailyBoxNewMark, which ends the timer chain if a box is now available and
        // otherwise waits for the next period.
        StartDailyBoxNewMark();
    }

    /// <summary>
    /// Called by the half-second InvokeRepeating. An available box shows a zeroed timer with the
    /// exclamation mark; otherwise a live countdown is shown.
    /// </summary>
    void ChangeDailyBoxButtonTimerText()
    {
        if (!Global.Instance.isOpenDailyBoxMenu)
            return;

        if (Global.Instance.SetAndGetDailyBoxCount() >= 1)
        {
            dailyBoxButtonBoxCount.text = string.Empty;
            dailyBoxExclamationMark.enabled = true;
            dailyBoxButtonTimerText.text = "00 : 00 : 00";
           
        }
        else
        {
            dailyBoxButtonBoxCount.text = string.Empty;
            dailyBoxExclamationMark.enabled = false;
            dailyBoxButtonTimerText.text = GetDailyBoxTimerText();
        }
    }

    /// <summary>
    /// Returns "00 : 00 : 00" when a box is available. Otherwise it formats the seconds left in the
    /// current charge period, which fall between 1 and the period length when elapsed time is not
    /// negative.
    /// </summary>
    public string GetDailyBoxTimerText()
    {
        string resultTimeText = "00 : 00 : 00";
        int boxCount = Global.Instance.SetAndGetDailyBoxCount();
        if (boxCount < 1)
        {
            TimeSpan elapsed = Utils.GetElapsedTime(Global.Instance.dailyBoxChargeTime);
            int CHARGE_SEC = GameData.Instance.m_etcInfo.dailyBoxChargeTime;
            int remainSec = CHARGE_SEC - (int)(elapsed.TotalSeconds % CHARGE_SEC);
            if (remainSec >= 0)
            {
                resultTimeText = Utils.TimeToStringHHMMSS(remainSec, true);
            }
        }
        return resultTimeText;
    }

    public void OnSavePopup()
    {
        MainMenuPopupManager.Instance.ShowSavePopup();
    }
}
