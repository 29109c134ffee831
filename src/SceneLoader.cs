/*
 * Moves the game between scenes, either loading at once or running a door or fade animation first.
 * Each public Goto method funnels into GotoScene, which stops speed-hack detection and picks the
 * transition. An immediate transition starts the ChangeScene coroutine directly. Door and fade
 * transitions only store the target in nextSceneName and show a closing or fade-out panel; the
 * load starts later, when LoadNextScene is called. ChangeScene resets time scale, input and sound
 * state, optionally passes through LoadingScene, and keeps currentSceneName and prevSceneName up
 * to date.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.Detectors;


public class SceneLoader : MonoBehaviour
{
    [Header("Door")]
    public SceneDoorOpeningPanel openingPanel;
    public SceneDoorClosingPanel closingPanel;

    [SpaceAttribute]
    [Header("Fade In/Out")]
    public SceneDoorOpeningPanel fadeInPanel;
    public SceneDoorClosingPanel fadeOutPanel;

    /// <summary>
    /// Target scene shared between GotoSceneWithDoor/GotoSceneWithFadeOut and LoadNextScene; if
    /// LoadNextScene runs before either has set it, the coroutine gets null.
    /// </summary>
    private string nextSceneName;

    /// <summary>
    /// Read from the active scene in Start, then set again only after a load finishes.
    /// </summary>
    public string currentSceneName { get; private set; }
    /// <summary>
    /// Copied from currentSceneName at the start of ChangeScene, so it already names the outgoing
    /// scene while the load is still running.
    /// </summary>
    public string prevSceneName { get; private set; }

    public enum TransitionType
    {
        None,
        Door,
        FadeInOut,
    }

    #region Unity Messages

    void Start()
    {
        currentSceneName = SceneManager.GetActiveScene().name;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Sets up the arriving side of a door transition: shows the opening panel and hides both
    /// outgoing panels.
    /// </summary>
    public void PrepareOpenDoor()
    {
        openingPanel.gameObject.SetActive(true);
        closingPanel.gameObject.SetActive(false);
        fadeOutPanel.gameObject.SetActive(false);
    }

    public void PrepareFadeIn()
    {
        fadeInPanel.gameObject.SetActive(true);
        closingPanel.gameObject.SetActive(false);
        fadeOutPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Forwards the completion callback and speed multiplier to the opening panel; 1 is the normal
    /// speed.
    /// </summary>
    public void OpenDoor(System.Action openAnimationComplete = null, float animationSpeed = 1 )
    {
        openingPanel.OpenDoor(openAnimationComplete, animationSpeed);
    }

    public void FadeIn(System.Action openAnimationComplete = null, float animationSpeed = 1)
    {
        fadeInPanel.OpenDoor(openAnimationComplete, animationSpeed);
    }

    /// <summary>
    /// Second half of a Door or FadeInOut transition, loading whatever the last Goto call stored,
    /// through the loading scene.
    /// </summary>
    public void LoadNextScene()
    {
        StartCoroutine(ChangeScene(nextSceneName));
    }

    public void SetMusicClip(AudioClip music)
    {
        openingPanel.SetMusicClip(music);
    }

    public void GotoLogo()
    {
        GotoScene(TransitionType.None, "Logo");
    }
    public void GotoTitle()
    {
        GotoScene(TransitionType.FadeInOut, "Title");
    }
    /// <summary>
    /// May send the player to the cut scene instead of the main menu; in that case the requested
    /// transitionType is ignored and a fade is used.
    /// </summary>
    public void GotoMainMenu(TransitionType transitionType)
    {
        var chapterId = Global.Instance.chapterId;
        var chapterInfo = GameData.Instance.m_dicChapter[chapterId];
        // The last entry of the chapter's stage array is treated as its final stage; an empty
        // array would throw here.
        var lastCastId = chapterInfo.stage[chapterInfo.stage.Length - 1];

        var hasCutScene = !string.IsNullOrEmpty(GameData.Instance.m_dicChapter[chapterId].cutSceneId);
        var isClearedChapter = Global.Instance.GetStageTotalClearCount(lastCastId) > 0;
        var isPlayedCutScene = Global.Instance.IsPlayedCutScene(chapterId);

        // Cut scene only when the chapter defines one, its final stage has been cleared at least
        // once, and it has not been played yet.
        if (hasCutScene && isClearedChapter && !isPlayedCutScene)
        {
            CutSceneLoadManager.targetCutSceneIdByMainMenu = string.Empty;
            GotoCutScene();
        }
        else
        {
            GotoScene(transitionType, "MainMenu");
        }
    }

    public void GotoGamePlay(TransitionType transitionType, string stageId, bool bossRushMode)
    {
        // Stored globally before loading so the GamePlay scene can read the stage and mode.
        Global.Instance.isBossRushMode = bossRushMode;
        Global.Instance.stageId = stageId;
        GotoScene(transitionType, "GamePlay");
    }

    public void GotoCutScene()
    {
        GotoScene(TransitionType.FadeInOut, "CutScene");
    }
    /// <summary>
    /// Skips LoadingScene and calls ChangeScene directly, so speed-hack detection is not stopped on
    /// this path.
    /// </summary>
    public void GotoGameResult()
    {
        StartCoroutine(ChangeScene("GameResult", false));
    }
    public void GotoBonusStage()
    {
        GotoScene(TransitionType.None, "BonusStage");
    }
    public void GotoStaffRoll()
    {
        GotoScene(TransitionType.None, "StaffRoll");
    }
    #endregion
    #region Private Methods
    /// <summary>
    /// Coroutine doing the actual load; each yield waits for the async operation to finish before
    /// continuing.
    /// </summary>
    IEnumerator ChangeScene(string sceneName, bool withLoadingScene = true)
    {
        nextSceneName = sceneName;

        // Restores normal time and fixed step in case the outgoing scene slowed or paused the
        // game.
        Time.timeScale = 1;
        TimeScaleManager.RefreshFixedDeltaTime();
        Input.multiTouchEnabled = false;
        SoundManager.Instance.StopAllEffectLoop();
        SoundManager.Instance.canPlayEffect = true;
        ApplicationManager.Instance.ClearBackKeyEvent();

        prevSceneName = currentSceneName;
        if( withLoadingScene )
        {
            // LoadSceneAsync defaults to single mode, so LoadingScene replaces the current scene
            // and is then replaced by the target.
            yield return SceneManager.LoadSceneAsync("LoadingScene");
            yield return SceneManager.LoadSceneAsync(nextSceneName);
        }
        else
        {
            yield return SceneManager.LoadSceneAsync(nextSceneName);
        }

        // Updated only once the target has loaded, so during the load currentSceneName still names
        // the old scene.
        currentSceneName = nextSceneName;
    }
    /// <summary>
    /// Does not load; activating the closing panel starts the door sequence, which must end in
    /// LoadNextScene.
    /// </summary>
    private void GotoSceneWithDoor(string sceneName)
    {
        nextSceneName = sceneName;
        closingPanel.gameObject.SetActive(true);
    }
    private void GotoSceneWithFadeOut(string sceneName)
    {
        nextSceneName = sceneName;
        fadeOutPanel.gameObject.SetActive(true);
    }
    #endregion

    private void GotoScene(TransitionType transitionType, string sceneName)
    {
        // Called for every transition type, before the switch.
        SpeedHackDetector.StopDetection();
        switch (transitionType)
        {
            case TransitionType.None:
                StartCoroutine(ChangeScene(sceneName));
                break;
            case TransitionType.Door:
                GotoSceneWithDoor(sceneName);
                break;
            case TransitionType.FadeInOut:
                GotoSceneWithFadeOut(sceneName);
                break;
            // Any other enum value leaves the scene unchanged.
            default:
                break;
        }
    }
}
