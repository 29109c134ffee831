/*
 * Builds the stage-selection list of chapter bars, stage panels and locked banners under
 * stageListTransform, then scrolls it so the row for the reachable stage sits at the top. Init and
 * ReloadStageList first let CheckAndSetNextChapter open the next chapter and switch to it once the
 * current chapter's last stage can be entered. That step sets the static
 * MainMenuManager.hasNewChapter flag, which LoadStageList consumes. LoadStageList sums
 * stageListDefaultPosY from the row heights read in Awake, and SetScrollPosition adds an
 * aspect-ratio-dependent offset to that sum.
 */
using UnityEngine;

public class StageScrollPanel : MonoBehaviour {
    public Transform stageListTransform;
    public GameObject chapterBarPrefab;
    public GameObject stageInfoPrefab;
    public GameObject lockedChapterPrefab;

    /// <summary>
    /// Total height plus spacing of the rows above the target stage; it only grows in this class,
    /// because neither Init nor ReloadStageList resets it.
    /// </summary>
    private float stageListDefaultPosY = 0f;
    private float chapterBarHeight;
    private float stageInfoHeight;
    private float verticalPadding;

    public float topMaxOffset = -240f;
    public float topMinOffset = -100f;
    public float topOffsetNewChapter = -110f;
    /// <summary>
    /// Working copies of the offsets, reset from the public values on each Init or reload; both are
    /// overwritten with topOffsetNewChapter when a chapter has just been opened.
    /// </summary>
    private float topRealMaxOffset;
    private float topRealMinOffset;

    public void Init()
    {
        this.topRealMaxOffset = topMaxOffset;
        this.topRealMinOffset = topMinOffset;

        StopAllCoroutines();
        
        // Must run before LoadStageList, because the hasNewChapter flag and chapterId it may set
        // decide which stage the list scrolls to.
        CheckAndSetNextChapter();

        LoadStageList();

        // 指定話数パネルを最前面へ
        this.SetScrollPosition();
    }

    public void ReloadStageList()
    {
        this.topRealMaxOffset = topMaxOffset;
        this.topRealMinOffset = topMinOffset;

        StopAllCoroutines();
        
        CheckAndSetNextChapter();

        LoadStageList();

        // 指定話数パネルを最前面へ
        this.SetScrollPosition();

    }

    private void LoadStageList()
    {
        // When rows already exist, nothing is rebuilt and SetScrollPosition reuses the earlier
        // stageListDefaultPosY.
        if (stageListTransform.childCount > 0)
            return;

        // how to getup current stage id
        string gameMode = Global.Instance.GetStageIdExcloudeGameMode();
        string endStageId;

        // ワルツならリザルトはなし。
        if (gameMode == "Waltz")
        {
            endStageId = GameData.Instance.GetFirstStageIdInCurrentDifficulty();
        }
        else
        {
            endStageId = GameData.Instance.FindEndStageId(gameMode);
        }

        if (MainMenuManager.hasNewChapter)
        {
            MainMenuManager.hasNewChapter = false;
            this.topRealMaxOffset = topOffsetNewChapter;
            this.topRealMinOffset = topOffsetNewChapter;

            // CheckAndSetNextChapter has already moved chapterId to the newly opened chapter, so
            // the list lands on that chapter's first stage.
            endStageId = GameData.Instance.GetFirstStageId(Global.Instance.chapterId);

        }

        // Becomes true at the stage matching endStageId, after which no more heights are added, so
        // the offset covers exactly the rows above that stage. With a chapter bar of 60, a stage
        // panel of 120 and spacing of 10, an end stage third in the first chapter gives 70 + 130 +
        // 130 = 330. If no stage matches, every row is counted.
        bool addStageListOffsetY = false;
        string[] chapterIdList = GameData.Instance.m_dicDifficulty[Global.Instance.difficultyId].chapter;
        int difficultyIndex = GameData.Instance.GetDifficultyIndex(Global.Instance.difficultyId);
        for (int i = 0;i < chapterIdList.Length;i++)
        {
            string chapterId = chapterIdList[i];

            Global.OpenState chapterState = Global.Instance.GetChapterState(chapterId);

            // 解禁状態にかかわらずチャプターのタイトルを表示
            GameObject obj = Instantiate(chapterBarPrefab);
            obj.transform.SetParent(stageListTransform, false);

            ChapterBarPanel chapterBar = obj.GetComponent<ChapterBarPanel>();
            chapterBar.Init(chapterId,
                            chapterState == Global.OpenState.Closed);

            // スクロールしてくるチャプター名の高さ分を、初期スクロール位置をずらして補う
            if (!addStageListOffsetY)
                this.stageListDefaultPosY += chapterBarHeight + verticalPadding;

            // 閉鎖状態なら話数を表示せずループを抜ける。
            if (chapterState == Global.OpenState.Closed)
            {
                GameObject banner = Instantiate(lockedChapterPrefab);
                banner.transform.SetParent(stageListTransform, false);

                // A closed chapter shows its bar and a locked banner, and no later chapter is
                // listed; a state that is neither Closed nor Open shows only the bar.
                break;
            }

            // 開放状態なら話数を表示
            if (chapterState == Global.OpenState.Open)
            {
                ChapterInfo info = GameData.Instance.m_dicChapter[chapterId];

                for (int j = 0;j < info.stage.Length;j ++)
                {
                    string stageId = info.stage[j];

                    // 紗千香用の分岐
                    if (stageId == "Sachika_V2" && !Global.Instance.ContainOldMenuDialogue("SachikaStageOpen"))
                        continue;

                    // Only stages that pass the check above get here, so a hidden Sachika_V2 gets
                    // no panel and adds no height.
                    GameObject stage = Instantiate(stageInfoPrefab);
                    stage.transform.SetParent(stageListTransform, false);

                    StageInfoPanel stageBar = stage.GetComponent<StageInfoPanel>();
                    stageBar.Load(stageId, difficultyIndex);

                    // ひとつ消化した場合に改めてひとつ戻って現在
                    // 到達可能な直前話数を最前面に表示する
                    if (stageId == endStageId)
                    {
                        addStageListOffsetY = true;
                    }

                    // スクロールして出てくる話数パネルの高さ分を、初期スクロール位置をずらして補う
                    if (!addStageListOffsetY)
                        this.stageListDefaultPosY += stageInfoHeight + verticalPadding;
                }
            }
        }
    }


    // LayoutElementに設定した
    // 各Lisy要素の高さを取得する
    public void InitHeight()
    {
        // chapterBarとstageInfoのLayoutElementに設定した高さを取得
        chapterBarHeight = chapterBarPrefab.GetComponent<UnityEngine.UI.LayoutElement>().preferredHeight;
        stageInfoHeight = stageInfoPrefab.GetComponent<UnityEngine.UI.LayoutElement>().preferredHeight;
        verticalPadding = stageListTransform.GetComponent<UnityEngine.UI.VerticalLayoutGroup>().spacing;

    }

    private void SetScrollPosition()
    {
        RectTransform targetRect = stageListTransform.GetComponent<RectTransform>();

        // The width/height aspect ratio is passed with the 0.5625 (9:16) to 0.75 (3:4) range and
        // the max and min offsets; after a new chapter both offsets are the same value.
        float posY = Utils.MapInterval((float)Screen.width / (float)Screen.height, 0.5625f, 0.75f,
                                              this.topRealMaxOffset, this.topRealMinOffset);


        targetRect.anchoredPosition = new Vector2(targetRect.anchoredPosition.x, this.stageListDefaultPosY + posY);
    }

    private bool ClearedLastStage(string currentChapterId)
    {
        ChapterInfo info = GameData.Instance.m_dicChapter[currentChapterId];
        // An empty stage array would make this index -1 and throw.
        string lastStageId = info.stage[info.stage.Length - 1];
        // 現在のチャプター最終話数に到達したら遷移を開始する
        if (!Global.Instance.CanEnterStage(lastStageId))
            return false;

        return true;
    }

    public void AddSachikaStage()
    {
        GameObject obj = Instantiate(stageInfoPrefab);
        obj.transform.SetParent(stageListTransform, false);

        StageInfoPanel stageBar = obj.GetComponent<StageInfoPanel>();
        // Appended at the end of the list with difficulty index 1 passed directly, not the current
        // difficulty's index.
        stageBar.Load("Sachika_V2", 1);

        // 見た目上をみて、紗千香ステージは下に配置
        this.stageListDefaultPosY += stageInfoHeight + verticalPadding;
        this.SetScrollPosition();
    }

    private void CheckAndSetNextChapter()
    {
        string currentChapterId = Global.Instance.chapterId;

        string nextChapterId = GameData.Instance.m_dicChapter[currentChapterId].nextChapterId;

        // Nothing is unlocked when there is no next chapter, when the next chapter is already not
        // Closed, or when the current chapter's last stage can't be entered yet.
        if (string.IsNullOrEmpty(nextChapterId))
            return;

        Global.OpenState nextChapterState = Global.Instance.GetChapterState(nextChapterId);

        if (nextChapterState != Global.OpenState.Closed)
            return;

        bool cleared = ClearedLastStage(currentChapterId);

        if (!cleared)
            return;
        
        Global.Instance.isRateUsCondition = true;
        // チャプター開放条件を満たしているか確認する
		foreach(var bossRushInfo in GameData.Instance.m_dicBossRush)
		{
			string bossrushID = bossRushInfo.Key;
			
			// Each boss-rush entry tied to the current chapter sets the open flag; if several
			// match, the last one enumerated becomes resultBossrushId.
			if(GameData.Instance.m_dicBossRush[bossrushID].chapterId == currentChapterId)
			{
				Global.Instance.isOpenBossRush = true;
				Global.Instance.resultBossrushId = bossrushID;
			}
		}
        Global.Instance.IncreaseLog("ClearChapter", 1, string.Empty);
        Global.Instance.OpenChapter(nextChapterId);
        Global.Instance.chapterId = nextChapterId;
 
        MainMenuManager.hasNewChapter = true;

        Global.Instance.AddNewMenuDialogue("EnterChapter" + nextChapterId);

        string followingChapterId = GameData.Instance.m_dicChapter[nextChapterId].nextChapterId;

        if (!string.IsNullOrEmpty(followingChapterId))
        {
            Global.Instance.AddChapter(followingChapterId, false);
        }

        Global.Instance.SaveChapters();
        Global.Instance.SaveDifficulties();
    }

    /// <summary>
    /// Reads row heights from the prefabs' LayoutElement preferred heights and the spacing from the
    /// list's VerticalLayoutGroup; LoadStageList sums these, so they must be set first.
    /// </summary>
    public void Awake()
    {
        // chapterBarとstageInfoのLayoutElementに設定した高さを取得
        chapterBarHeight = chapterBarPrefab.GetComponent<UnityEngine.UI.LayoutElement>().preferredHeight;
        stageInfoHeight = stageInfoPrefab.GetComponent<UnityEngine.UI.LayoutElement>().preferredHeight;
        verticalPadding = stageListTransform.GetComponent<UnityEngine.UI.VerticalLayoutGroup>().spacing;

    }

}
