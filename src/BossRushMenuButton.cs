/*
 * Drives one boss rush entry in the menu: it shows lock state, entry price and texts from the boss
 * rush table, then on click opens either an info popup or an entry popup that can start play. It
 * also fills a small leaderboard preview: Init resets it to a loading state, then
 * RefreshLeaderboard, called from outside with a completion callback, asks the native service for
 * top scores and waits for the ranking event. The callback field is shared by the ranking, offline
 * and not-logged-in paths and is cleared after its first call, so a caller can chain refreshes
 * across buttons.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GoogleMobileAds.Api;
using System.Security.Cryptography;
using UnityEngine.Purchasing;
using Security;
using UnityEngine;
using BestHTTP;
using OppClasses;
using AssemblyCSharp;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using OPS.Serialization;
using CodeStage.AntiCheat.Storage;
using OPS.IAP;
using OPS.Serialization.Protobuf;
using TitanSwapFairy.Base;
using Kakera;
using com.adjust.sdk;

public class BossRushMenuButton : MonoBehaviour
{
    public Text stateText;
    public Text nameText;
    public Text floorText;
    public Text goldText;
    public GameObject lockObject;
    public Button leaderboardButton;
    public ArcadeRoomRank myRank;
    public GameObject rankGroupObject;
    public GameObject othersRankGroupObject;
    public GameObject bossRushRankPrefab;
    public GameObject newMark;
    /// <summary>
    /// Rank rows for other players, created once in Awake from the prefab; their count is fixed by
    /// othersRankCount.
    /// </summary>
    private ArcadeRoomRank[] othersRankArray;
    private string bossRushNo;
    private int needGold;
    /// <summary>
    /// Set in Init; true sends a click to the info popup instead of the entry popup.
    /// </summary>
    private bool isLock;
    /// <summary>
    /// Completion callback given to RefreshLeaderboard; invoked and then cleared by
    /// CallAndResetCallback.
    /// </summary>
    private LeadearboardCallback leadearboardCallback;
    private const int othersRankCount = 4;
    void Awake()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(OnButtonClick);

        othersRankArray = new ArcadeRoomRank[othersRankCount];
        for (int i = 0; i < othersRankCount; ++i)
        {
            var other = GameObject.Instantiate(bossRushRankPrefab);
            other.transform.SetParent(othersRankGroupObject.transform, false);
            // Rows are appended in order under the group, so array index 0 is the topmost
            // displayed slot.
            other.transform.SetAsLastSibling();
            othersRankArray[i] = other.GetComponent<ArcadeRoomRank>();
        }
    }
    public void Init(string bossRushId)
    {
        bossRushNo = bossRushId;

        string stageNo = GameData.Instance.m_dicBossRush[bossRushNo].chapterId;
        // Unlocked only when the chapter is open and its last stage has been cleared at least
        // once; any other chapter state, or a clear count of zero, locks the entry.
        if (Global.Instance.GetChapterState(stageNo) == Global.OpenState.Open && Global.Instance.GetStageTotalClearCount(GameData.Instance.GetLastStageId(stageNo)) > 0)
        {
            isLock = false;
        }
        else
        {
            isLock = true;
        }
        lockObject.SetActive(isLock);
        needGold = GameData.Instance.m_dicBossRush[bossRushNo].price;
        // Formats with digit grouping, e.g. a price of 12000 shows as 12,000 under a
        // comma-grouping culture.
        goldText.text = needGold.ToString("#,##0");

        nameText.text = GameData.Instance.texts[GameData.Instance.m_dicBossRush[bossRushNo].name];
        floorText.text = GameData.Instance.texts[GameData.Instance.m_dicBossRush[bossRushNo].subTitle];

        InitLeaderboard();
    }
    /// <summary>
    /// Returns the preview to its loading state: button disabled, ranks hidden, loading text shown.
    /// Listeners are removed before adding so repeated calls, made by the panel on every reopen, do
    /// not stack duplicate handlers.
    /// </summary>
    public void InitLeaderboard()
    {
        leaderboardButton.interactable = false;
        leaderboardButton.onClick.RemoveAllListeners();
        leaderboardButton.onClick.AddListener(OnLeaderboardEvent);
        rankGroupObject.SetActive(false);
        stateText.gameObject.SetActive(true);
        stateText.text = GameData.Instance.texts["BonusGame_LoadRanking"];
    }
    public void RefreshLeaderboard(LeadearboardCallback callback)
    {
        leadearboardCallback = callback;

        bool isConnected = NativeManager.Instance.IsGameServiceConnected();

        // On Android the leaderboard button works only when the game service is connected; on
        // other platforms it is enabled here regardless.
        if (Application.platform == RuntimePlatform.Android)
        {
            leaderboardButton.interactable = isConnected ? true : false;
        }
        else
        {
            leaderboardButton.interactable = true;
        }

        if (isConnected)
        {
            // The time-server check runs alongside the score request; if it reports no connection
            // before any ranks are shown, OnNetworkReachable ends the refresh with a connection
            // message.
            StartCoroutine(UnbiasedTime.Instance.ConnectTimeServer(OnNetworkReachable));
            LoadTopScores();
        }
        else
        {
            // Not logged in: show the login message and finish at once so the caller's chain can
            // move on.
            stateText.text = GameData.Instance.texts["BonusGame_NeedLogin"];
            CallAndResetCallback();
        }
    }
    private void OnButtonClick()
    {
        if (isLock == true)
        {
            SceneSingleton<MainMenuPopupManager>.Instance.ShowNormalPopup(GameData.Instance.texts[GameData.Instance.m_dicBossRush[bossRushNo].info], true);
        }
        else
        {
            // Passes CheckGold and StartBossRush as the popup's callbacks, with null between them.
            SceneSingleton<MainMenuPopupManager>.Instance.ShowBossRushPopup(bossRushNo, CheckGold, null, StartBossRush);
        }
    }
    private void CheckGold()
    {
        // Gold is cast to int before comparing; an equal amount is enough, e.g. price 500 with 500
        // gold starts the run.
        if (needGold <= (int)Global.Instance.totalGold)
        {
            StartBossRush();
        }
        else
        {
            SceneSingleton<MainMenuPopupManager>.Instance.ShowNormalPopup(GameData.Instance.texts["Popup_InsufficientGold"], true);
        }
    }
    private void StartBossRush()
    {
        // The scene change happens only if building the run list succeeds; on false nothing
        // happens.
        if (BossRushManager.Instance.MakeBossRushList(bossRushNo, true))
        {
            GlobalUi.Instance.sceneLoader.GotoGamePlay(SceneLoader.TransitionType.Door, BossRushManager.Instance.GetNextBoss(true), true);
        }
    }
    private void LoadTopScores()
    {
        NativeManager.Instance.LoadTopScores(bossRushNo, 5);
        // A static event subscription; ActionRankingListLoaded removes it on first delivery, so
        // each request handles one result.
        NativeManager.ActionRankingListLoaded += ActionRankingListLoaded;
    }
    private void ActionRankingListLoaded(RankingInfo rankingInfo)
    {
        NativeManager.ActionRankingListLoaded -= ActionRankingListLoaded;
        // Stops the pending time-server coroutine so a late offline result cannot replace the
        // shown ranks.
        StopAllCoroutines();

        if (rankingInfo.isSucceed)
        {
            // Ranks are shown when the player has a score or anyone is ranked; otherwise the
            // no-data text is shown.
            if (rankingInfo.myRankData.score > 0 || rankingInfo.rankers.Count > 0)
            {
                rankGroupObject.SetActive(true);
                stateText.gameObject.SetActive(false);

                myRank.gameObject.SetActive(rankingInfo.myRankData.score > 0 ? true : false);
                // A rank of zero or below shows as blank while the name and score are still shown.
                string rankStr = rankingInfo.myRankData.rank > 0 ? rankingInfo.myRankData.rank.ToString() : string.Empty;
                myRank.Init(rankStr, rankingInfo.myRankData.name, rankingInfo.myRankData.score.ToString("#,##0"));

                ScoreInfo info;
                for (int i = 0; i < othersRankCount; ++i)
                {
                    // All rows are cleared first so slots not refilled below show empty instead of
                    // earlier data.
                    othersRankArray[i].Init(string.Empty, string.Empty, string.Empty);
                }

                int j = 0;
                for (int i = 0; i < rankingInfo.rankers.Count; ++i)
                {
                    // With the player's own row visible only three entries are read, otherwise
                    // four; e.g. with myRank shown the loop stops at i = 3. The limit counts
                    // entries read, not rows filled, so skipped entries still use up the budget.
                    if ((myRank.gameObject.activeSelf == true && i >= othersRankCount - 1) || i >= othersRankCount)
                    {
                        break;
                    }

                    info = rankingInfo.rankers[i];
                    // Entries without a positive rank and score are skipped without taking a row,
                    // so j can lag behind i.
                    if (info.rank > 0 && info.score > 0)
                    {
                        othersRankArray[j].Init(info.rank.ToString(), info.name, info.score.ToString("#,##0"));
                        ++j;
                    }
                }
            }
            else
            {
                stateText.text = GameData.Instance.texts["BonusGame_NoData"];
            }
        }
        else
        {
            stateText.text = GameData.Instance.texts["BonusGame_NoData"];
        }

        // Runs on both success and failure so the caller's chain continues.
        CallAndResetCallback();
    }
    private void OnLeaderboardEvent()
    {
        NativeManager.Instance.ShowLeaderboardUI(bossRushNo);
    }
    private void OnNetworkReachable(bool isConnected)
    {
        // Reports offline only if ranks have not already been shown; the callback is consumed
        // here, so a later ranking result finds it null.
        if (isConnected == false && rankGroupObject.activeSelf == false)
        {
            stateText.text = GameData.Instance.texts["BonusGame_NeedConnect"];
            CallAndResetCallback();
        }
    }
    private void CallAndResetCallback()
    {
        if (leadearboardCallback != null)
        {
            leadearboardCallback();
        }
        leadearboardCallback = null;
    }
    public delegate void LeadearboardCallback();
}
