/*
 * Runs the daily reward box panel: it shows how many boxes are ready, counts down to the next one,
 * and opens a box when the player taps. A tap checks the time server, then OpenDailyBox spends one
 * box and AddGifts grants the rewards. AddGifts keeps each reward in fields, and OnFinishAnimation
 * reads those fields 2.7 seconds later to show one popup per reward. The last popup leads to
 * OnCloseDailyBox, which restores the countdown view. Reset syncs the stored box count, sprites
 * and button, and UpdateTime polls every half second to catch count changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class DailyBoxPanel : MonoBehaviour
{
    public AudioClip openClip;
    public Text nextOpenTime;
    public Text fullText;
    public GameObject timeFrameObject;
    public GameObject tapToOpenObject;
    public Image[] dailyBoxImageArray;
    public Button dailyBoxButton;
    public GameObject dailyBoxOpenGroupObject;
    public Sprite dailyBoxNormalSprite;
    public Sprite dailyBoxPrepareSprite;

    /// <summary>
    /// The AddGifts result fields below are written during the open and read by OnFinishAnimation,
    /// so they hold the most recent box's rewards until the next open overwrites them.
    /// </summary>
    private Animator m_dailyBoxAnimator;
    private ObscuredInt m_totalDailyBoxCount;
    private List<string> m_cashItemList;
    private List<string> m_availableSchematicList;
    private string m_returnSchematicItem;
    private string m_returnMinistoneItem;
    private int m_gainedGold;
    private int m_gainedBluePlatinumCoinCount;
    private List<string> m_tempItemList;

    /// <summary>
    /// Reset and UpdateTime assume a single box image, so the editor logs an error for any other
    /// array size.
    /// </summary>
    private void OnValidate()
    {
        if (dailyBoxImageArray.Length != 1)
        {
            Debug.LogError("Muset Be DailyBoxImageArray.Length == 1");
        }
    }

    private void AddGifts()
    {
        // When Global's totalDailyBoxCount is 1, fixed platinum and gold amounts come from data;
        // otherwise rewards are rolled. OpenDailyBox calls this after DecreaseDailyBox, so the
        // value read here is the one after that call.
        if (Global.Instance.totalDailyBoxCount == 1)
        {
            m_gainedBluePlatinumCoinCount = GameData.Instance.m_etcInfo.first10thBluePlatinumCoinCount;
            if (m_gainedBluePlatinumCoinCount > 0)
            {
                Global.Instance.IncreasePlatinumCoin(m_gainedBluePlatinumCoinCount);
                // The last argument reports the platinum balance after the grant, minus cashCoin.
                GlobalUi.Instance.spectrum.EconomySourceEvent(
                    "shop",
                    "open_daily_supply",
                    string.Empty,
                    "blue_coin_free",
                    m_gainedBluePlatinumCoinCount,
                    (int)Global.Instance.platinumCoin - (int)Global.Instance.cashCoin);
            }

            m_gainedGold = GameData.Instance.m_etcInfo.first10thGold;
            if (m_gainedGold > 0)
            {
                Global.Instance.IncreaseTotalGold(m_gainedGold);
                GlobalUi.Instance.spectrum.EconomySourceEvent(
                    "shop",
                    "open_daily_supply",
                    string.Empty,
                    "gold",
                    m_gainedGold,
                    (int)Global.Instance.totalGold);
            }
        }
        else
        {
            m_gainedBluePlatinumCoinCount = 0;
            // Platinum is rolled only on multiples of the required count: with a required count of
            // 5, it is rolled when the count is 5, 10, 15 and so on.
            if ((int)Global.Instance.totalDailyBoxCount % GameData.Instance.m_etcInfo.dailyBoxBluePlatinumGrantRequiredCount == 0)
            {
                // Random.Range with ints excludes its upper bound, hence the +1; min 1 and max 3
                // gives 1, 2 or 3.
                m_gainedBluePlatinumCoinCount = Random.Range(GameData.Instance.m_etcInfo.dailyBoxBluePlatinumGrantCountMin, GameData.Instance.m_etcInfo.dailyBoxBluePlatinumGrantCountMax + 1);
                if (m_gainedBluePlatinumCoinCount > 0)
                {
                    Global.Instance.IncreasePlatinumCoin(m_gainedBluePlatinumCoinCount);
                    GlobalUi.Instance.spectrum.EconomySourceEvent(
                       "shop",
                       "open_daily_supply",
                       string.Empty,
                       "blue_coin_free",
                       m_gainedBluePlatinumCoinCount,
                       (int)Global.Instance.platinumCoin - (int)Global.Instance.cashCoin);
                }
            }

            m_cashItemList.Clear();
            // The list is replaced by Global's returned list, and every entry is granted once here
            // and shown again as a popup later.
            m_cashItemList = Global.Instance.GetAvailableShopSchematicList();
            if (m_cashItemList.Count > 0)
            {
                for (int i = 0; i < m_cashItemList.Count; ++i)
                {
                    Global.Instance.AddItem(m_cashItemList[i], 1);
                }
            }

            m_availableSchematicList.Clear();
            m_availableSchematicList = Global.Instance.GetAvailableCashShopSchematicList();
            if (m_availableSchematicList.Count > 0)
            {
                for (int i = 0; i < m_availableSchematicList.Count; ++i)
                {
                    Global.Instance.AddItem(m_availableSchematicList[i], 1);
                }
            }

            //도술유물
            if (!Global.Instance.ContainOldMenuDialogue("FirstGetSchematic"))
            {
                // Until the FirstGetSchematic dialogue is recorded, no schematic is drawn;
                // emptying the field stops OnFinishAnimation from showing a stale one.
                m_returnSchematicItem = string.Empty;
            }
            else
            {
                List<string> normalSchematicList = Global.Instance.GetAvailableNormalSchematicList();
                if (normalSchematicList.Count > 0)
                {
                    // The shuffled list is padded with empty strings up to
                    // schematicReturnProbabilityCount slots, and one slot is picked. With 10 slots
                    // and 3 schematics, the chance of a schematic is 3 in 10. If there are more
                    // schematics than slots, only the first shuffled ones can win.
                    Utils.Shuffle<string>(normalSchematicList);

                    m_tempItemList.Clear();
                    for (int i = 0; i < GameData.Instance.m_etcInfo.schematicReturnProbabilityCount; ++i)
                    {
                        if (i < normalSchematicList.Count)
                        {
                            m_tempItemList.Add(normalSchematicList[i]);
                        }
                        else
                        {
                            m_tempItemList.Add(string.Empty);
                        }

                    }
                    m_returnSchematicItem = m_tempItemList[Random.Range(0, m_tempItemList.Count)];

                    if (!string.IsNullOrEmpty(m_returnSchematicItem))
                    {
                        // An empty pick means no schematic this time, and nothing is granted.
                        Global.Instance.AddItem(m_returnSchematicItem, (ObscuredInt)1);
                    }
                }
                else
                {
                    m_returnSchematicItem = string.Empty;
                }
            }

            //미박스
            List<string> ministoneList = new List<string>();
            Dictionary<string, BonusStageSaveData> m_bonusStageSaveDataDictionary;
            // Each bonus stage Global holds is looked up by key in GameData to find its ministone
            // item. Stages without one add nothing. Two stages that share an item add it twice,
            // which doubles its weight in the draw below.
            m_bonusStageSaveDataDictionary = Global.Instance.GetBonusStages();
            foreach (KeyValuePair<string, BonusStageSaveData> item in m_bonusStageSaveDataDictionary)
            {
                string t = GameData.Instance.m_dicBonusStage[item.Key].ministoneItem;
                if (!string.IsNullOrEmpty(t))
                    ministoneList.Add(t);
            }
            Utils.Shuffle<string>(ministoneList);

            m_tempItemList.Clear();
            // The same padded draw as the schematic: ministoneReturnProbabilityCount slots, with
            // empty slots meaning no ministone.
            for (int i = 0; i < GameData.Instance.m_etcInfo.ministoneReturnProbabilityCount; ++i)
            {
                if (i < ministoneList.Count)
                {
                    m_tempItemList.Add(ministoneList[i]);
                }
                else
                {
                    m_tempItemList.Add(string.Empty);
                }
            }
            m_returnMinistoneItem = m_tempItemList[Random.Range(0, m_tempItemList.Count)];

            if (!string.IsNullOrEmpty(m_returnMinistoneItem))
            {
                Global.Instance.AddItem(m_returnMinistoneItem, (ObscuredInt)1);
            }

            // Integer division then multiplication rounds down to a multiple of 10, so a roll of
            // 347 grants 340. Rolls under 10 become 0, and the grant below is skipped.
            m_gainedGold = Random.Range(GameData.Instance.m_etcInfo.returnGoldMin, GameData.Instance.m_etcInfo.returnGoldMax + 1) / 10 * 10;

            if (m_gainedGold > 0)
            {
                Global.Instance.IncreaseTotalGold(m_gainedGold);
                GlobalUi.Instance.spectrum.EconomySourceEvent(
                    "shop",
                    "open_daily_supply",
                    string.Empty,
                    "gold",
                    m_gainedGold,
                    (int)Global.Instance.totalGold);
            }
        }
    }

    private void OnDisable()
    {
        // Only the repeating countdown is cancelled by name.
        CancelInvoke("UpdateTime");

        NewMarkManager.Instance.RemoveNews(NewMarkManager.NewIconMarkType.DailyBox);

        if (SceneSingleton<MainMenuManager>.hasInstance)
        {
            SceneSingleton<MainMenuManager>.Instance.RefreshShopTabMark();

            //뉴 마크는 시간 다 되면 다시 달아줌.
            SceneSingleton<MainMenuManager>.Instance.StartDailyBoxNewMark();
        }
    }

    /// <summary>
    /// Shows the idle view and reloads the box count into m_totalDailyBoxCount, which UpdateTime
    /// later compares against. With a count above 0, image 0 gets the normal sprite and the button
    /// is enabled. With 0, it shows the prepare sprite and the button stays disabled.
    /// </summary>
    private void Reset()
    {
        timeFrameObject.SetActive(true);
        m_dailyBoxAnimator.SetTrigger(MetaData.resetTrigger);
        dailyBoxOpenGroupObject.SetActive(false);

        m_totalDailyBoxCount = Global.Instance.SetAndGetDailyBoxCount();

        if ((int)m_totalDailyBoxCount > 0)
        {
            tapToOpenObject.SetActive(true);
            dailyBoxButton.interactable = true;

            for (int i = 0; i < dailyBoxImageArray.Length; ++i)
            {
                if (i < (int)m_totalDailyBoxCount)
                {
                    dailyBoxImageArray[i].sprite = dailyBoxNormalSprite;
                    ShowDailyBoxImage(dailyBoxImageArray[i], true);
                }
                else if (i == (int)m_totalDailyBoxCount)
                {
                    dailyBoxImageArray[i].sprite = dailyBoxPrepareSprite;
                    ShowDailyBoxImage(dailyBoxImageArray[i], true);
                }
                else
                {
                    ShowDailyBoxImage(dailyBoxImageArray[i], false);
                }
            }
        }
        else
        {
            tapToOpenObject.SetActive(false);
            dailyBoxButton.interactable = false;

            for (int i = 0; i < dailyBoxImageArray.Length; ++i)
            {
                dailyBoxImageArray[i].sprite = dailyBoxPrepareSprite;
                ShowDailyBoxImage(dailyBoxImageArray[i], (i == 0 ? true : false));
            }
        }
    }

    /// <summary>
    /// Only the alpha changes, so a hidden image stays active and keeps its RGB tint.
    /// </summary>
    private void ShowDailyBoxImage(Image image, bool value)
    {
        //이미지 알파값을 조절할 때 사용하는 방법임.
        image.color = new Color(image.color.r, image.color.g, image.color.b, value == false ? 0.0f : 1f);
    }

    private void OnCheckServerTime()
    {
        // The button stays disabled while the time server is queried, so repeated taps can't start
        // more checks. It is enabled again only through Reset.
        dailyBoxButton.interactable = false;
        GlobalUi.Instance.globalPopup.ShowLoadingPopup(GameData.Instance.texts["Popup_Loading"], 0f, null);
        StartCoroutine(UnbiasedTime.Instance.ConnectTimeServer(b =>
        {
            GlobalUi.Instance.globalPopup.CloseLoadingPopup();
            // b reports whether the time server was reached.
            if (b)
            {
                //상자가 없으면 초기화
                if ((int)Global.Instance.SetAndGetDailyBoxCount() > 0)
                {
                    OpenDailyBox();
                }
                else
                {
                    UnityAnalytics.Instance.CustomEvent("Hacker_Speed");
                    GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_NetworkError"], true, new BasePopup.OnConfirmCallbackEvent(Reset), null);
                }
            }
            else
            {
                GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_NetworkError"], true, new BasePopup.OnConfirmCallbackEvent(Reset), null);
                Debug.Log(GameData.Instance.texts["Popup_NetworkError"]);
            }
        }
        ));
    }

    /// <summary>
    /// Public, and called by name through Invoke from OpenDailyBox after the open animation. Popups
    /// are requested in reward order, with gold last because its confirm button closes the box.
    /// </summary>
    public void OnFinishAnimation()
    {
        if (m_gainedBluePlatinumCoinCount > 0)
        {
            SceneSingleton<MainMenuPopupManager>.Instance.ShowDailyBoxResourcePopup("PlatinumCoin", m_gainedBluePlatinumCoinCount, null);
        }

        if (m_cashItemList.Count > 0)
        {
            for (int i = 0; i < m_cashItemList.Count; i++)
            {
                SceneSingleton<MainMenuPopupManager>.Instance.ShowDailyBoxSchematicPopup(m_cashItemList[i], null);
            }
        }

        if (m_availableSchematicList.Count > 0)
        {
            for (int i = 0; i < m_availableSchematicList.Count; i++)
            {
                SceneSingleton<MainMenuPopupManager>.Instance.ShowDailyBoxSchematicPopup(m_availableSchematicList[i], null);
            }
        }

        if (!string.IsNullOrEmpty(m_returnSchematicItem))
        {
            SceneSingleton<MainMenuPopupManager>.Instance.ShowDailyBoxSchematicPopup(m_returnSchematicItem, null);
        }

        if (!string.IsNullOrEmpty(m_returnMinistoneItem))
        {
            SceneSingleton<MainMenuPopupManager>.Instance.ShowDailyBoxResourcePopup(m_returnMinistoneItem, 1, null);
        }

        // The gold popup closes the box when confirmed. If no gold was gained, the box is closed
        // here directly.
        if (m_gainedGold > 0)
        {
            //AddGifts 이미 했음.
            SceneSingleton<MainMenuPopupManager>.Instance.ShowDailyBoxResourcePopup("Gold", m_gainedGold, new BasePopup.OnConfirmCallbackEvent(OnCloseDailyBox));
        }
        else
        {
            OnCloseDailyBox();
        }
    }

    private void Awake()
    {
        m_dailyBoxAnimator = GetComponent<Animator>();

        // Every click goes through the server time check before a box can open.
        dailyBoxButton.onClick.AddListener(() =>
        {
            OnCheckServerTime();
        });

        // The lists are created here because AddGifts and OnFinishAnimation use them without null
        // checks.
        m_tempItemList = new List<string>();
        m_cashItemList = new List<string>();
        m_availableSchematicList = new List<string>();
    }

    private void OnEnable()
    {
        // The flag is only ever set here, so the charge time reset, save and description popup run
        // once, while the flag stays false before that.
        if (!Global.Instance.isOpenDailyBoxMenu)
        {
            Global.Instance.isOpenDailyBoxMenu = true;
            Global.Instance.ResetDailyBoxChargeTime(1);
            Global.Instance.SetAndGetDailyBoxCount();
            Global.Instance.SaveResources();
            SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperGoldIncreasePopup(GameData.Instance.texts["Popup_DailyBoxDescription"], 2f, null);
        }

        // UpdateTime runs right away so the text is correct before the first repeat, 0.5 seconds
        // later.
        Reset();
        UpdateTime();

        InvokeRepeating("UpdateTime", 0.5f, 0.5f);
    }

    private void OpenDailyBox()
    {
        // Order matters: the open view and animation start first, and the box is spent before
        // AddGifts. The rewards and the lowered count are then saved together, before the result
        // popups appear.
        dailyBoxButton.interactable = false;

        timeFrameObject.SetActive(false);
        tapToOpenObject.SetActive(false);
        dailyBoxOpenGroupObject.SetActive(true);

        // Clearing a pending Close trigger keeps it from firing right after Open.
        m_dailyBoxAnimator.ResetTrigger(MetaData.Close);
        m_dailyBoxAnimator.SetTrigger(MetaData.Open);

        SceneSingleton<MainMenuManager>.Instance.OpenUpperLowerMenus();

        Global.Instance.DecreaseDailyBox(1);

        AddGifts();

        Global.Instance.SaveResources();
        Global.Instance.SaveItems();
        NativeManager.Instance.SaveDataToCloud_Auto();

        Invoke("OnFinishAnimation", 2.7f);
        SoundManager.Instance.PlayEffect(openClip);
    }

    /// <summary>
    /// "Full" is shown only when Reset saw one box and Global still reports one. Otherwise the
    /// countdown shows the remainder of the charge period. With a 3600-second period and 4000
    /// seconds elapsed, 4000 % 3600 = 400, so 3200 seconds remain.
    /// </summary>
    private void UpdateTime()
    {
        if ((int)m_totalDailyBoxCount == 1 && (int)m_totalDailyBoxCount == (int)Global.Instance.SetAndGetDailyBoxCount())
        {
            nextOpenTime.gameObject.SetActive(false);
            fullText.gameObject.SetActive(true);
        }
        else
        {
            nextOpenTime.gameObject.SetActive(true);
            fullText.gameObject.SetActive(false);

            System.TimeSpan ts = Utils.GetElapsedTime(Global.Instance.dailyBoxChargeTime);
            int waitingTime = GameData.Instance.m_etcInfo.dailyBoxChargeTime;
            int remainTime = waitingTime - (int)(ts.TotalSeconds % waitingTime);
            if (remainTime >= 0)
            {
                nextOpenTime.text = Utils.TimeToStringHHMMSS(remainTime, true);

                //타임아웃으로 메뉴가 갱신되었는데 결과 값은 UI에 보여지지 않을 때 처리함.
                if (timeFrameObject.activeSelf && (int)m_totalDailyBoxCount != (int)Global.Instance.SetAndGetDailyBoxCount())
                {
                    Reset();
                }
            }
            else
            {
                nextOpenTime.text = "00 : 00 : 00";
            }
        }
    }

    private void OnCloseDailyBox()
    {
        // The tap prompt is shown whatever the count is. The UpdateTime call below then runs Reset
        // if Global's count no longer matches the stored one, which corrects the prompt and the
        // button.
        timeFrameObject.SetActive(true);
        dailyBoxOpenGroupObject.SetActive(false);
        m_dailyBoxAnimator.SetTrigger(MetaData.Close);
        SceneSingleton<MainMenuManager>.Instance.CloseUpperLowerMenus();
        tapToOpenObject.SetActive(true);
        UpdateTime();
    }
}
