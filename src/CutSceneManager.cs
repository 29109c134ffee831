/*
 * Plays the children of the cut scene group as slides, with one shown at a time. Init hides every
 * child, resets the index and shows the first. GoNextCutScene advances, and past the last child it
 * either returns at once (main-menu viewing) or shows the chapter title with GotoMainMenu as its
 * callback. GotoMainMenu runs its transition once per Init, marks the chapter's cut scene as
 * played and leaves for the main menu, or for gameplay if the prologue is unplayed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CutSceneManager : SceneSingleton<CutSceneManager>
{
    // Cut Scene Group
    public Transform    cutSceneGroupTransform { get; set; }

    // Chapter Title
    public ChapterTitle chapterTitle;

    // Narration Cut Scene
    public CutSceneNarration    cutSceneNarration;

    public Text                 narrationText;

    /// <summary>
    /// Index of the child slide now shown.
    /// </summary>
    int curCutSceneIndex;
    /// <summary>
    /// Set once a scene transition has started; later GotoMainMenu calls then do nothing.
    /// </summary>
    bool isChangedScene;

    // 컷신 시작전 초기화
    public void Init()
    {
		GlobalUi.Instance.sceneLoader.FadeIn();

        // 활성화 되어 있는 Cut-Scene은 비활성화해준다.
        for (int i = 0; i < cutSceneGroupTransform.childCount; i++)
        {
            cutSceneGroupTransform.GetChild(i).gameObject.SetActive(false);
        }

        curCutSceneIndex = 0;
        isChangedScene = false;
        
        chapterTitle.gameObject.SetActive(false);

        StartCutScene();
        
        // Only the prologue cut scene reports the analytics event and funnel step.
        if (SceneSingleton<CutSceneLoadManager>.Instance.cutSceneId == "CutScene0")
        {
            UnityAnalytics.Instance.CustomEvent("CutScene");
            Global.Instance.SetFunnelStep(Global.FunnelStep.CutScene);
        }
    }

    public void StartNarration(string[] narrationArray)
    {
        cutSceneNarration.gameObject.SetActive(true);
        cutSceneNarration.Init(narrationArray);
    }

    void DeactivePrevCutScene()
    {
        cutSceneNarration.gameObject.SetActive(false);

        // Slide 0 has no earlier slide to hide.
        if (curCutSceneIndex > 0)
        {
           cutSceneGroupTransform.GetChild(curCutSceneIndex - 1).gameObject.SetActive(false);
        }
    }


    // 배틀 토크, 나레이션 컨텐츠를 끝으로 챕터와 챕터 연결 타이틀을 보여주는 컨텐츠가 출력된다
    void StartChapterTitle()
    {
        if (SceneSingleton<CutSceneLoadManager>.Instance.isCutSceneByMainMenu)
        {
            SoundManager.Instance.StopMusic();
            GotoMainMenu();
        }
        else
        {
            SoundManager.Instance.StopMusic(2f);
            chapterTitle.Init(GotoMainMenu);
        }
    }


    // 슬라이드를 계속 보여줍니다
    public void GoNextCutScene()
    {
        curCutSceneIndex++;

        // 다음 씬으로 이동
        if (curCutSceneIndex >= cutSceneGroupTransform.childCount)
        {
            StartChapterTitle();
        }
        else
        {
            StartCutScene();
        }
    }

    // 컷신이 끝난다
    public void GotoMainMenu()
    {
        if (isChangedScene)
            return;

        isChangedScene = true;

        if (Global.Instance.IsPlayedPrologue())
        {
            // 다이얼로그로 들어오지 않은 경우, 메인메뉴로 나간다
            // 컷씬이 끝 -> 첫화면으로 팅김
            string chapterId = SceneSingleton<CutSceneLoadManager>.Instance.chapterId;
            // The chapter id is empty for main-menu viewing and the prologue, so nothing is saved
            // then; the played check keeps the save and log from repeating.
            if (!string.IsNullOrEmpty(chapterId) && !Global.Instance.IsPlayedCutScene(chapterId))
            {
                Global.Instance.SetPlayedCutScene(chapterId);
                Global.Instance.SaveChapters();

                // The clear log only counts when this chapter is the last one for the current
                // difficulty.
                if (chapterId == GameData.Instance.GetLastChapterId(Global.Instance.difficultyId))
                {
                    Global.Instance.IncreaseLog("ClearChapter", 1);
                }
            }

            GlobalUi.Instance.sceneLoader.GotoMainMenu(SceneLoader.TransitionType.Door);
        }
        else
        {
            //프롤로그는 무조건 waltz
            GlobalUi.Instance.sceneLoader.GotoGamePlay(SceneLoader.TransitionType.FadeInOut, "Waltz", false);
        }
    }

    public void StartCutScene()
    {
        DeactivePrevCutScene();
        // Init calls this with index 0, so the group needs at least one child; GoNextCutScene
        // checks the upper bound first.
        cutSceneGroupTransform.GetChild(curCutSceneIndex).gameObject.SetActive(true);
    }
}
