/*
 * Runs a bonus stage once its prefabs arrive. Init instantiates the stage and its controller under
 * their parents, turns the two camera filters on or off by system memory, sets the title, resets
 * the running score and gold, and finally sets m_IsStart. That flag gates every input handler that
 * forwards to the stage. The back key and the off button both show a confirmation popup that leads
 * to GotoMainMenu, which stops input, restores gravity and plays the closing animation before
 * loading the main menu. SetPlayedBonusStage records each play, saving and submitting new high
 * scores and building the gold popup text from running totals.
 */
using Colorful;
using UnityEngine;
using UnityEngine.UI;

public class BonusStageManager : SceneSingleton<BonusStageManager>
{
    public string bonusStageId { get; set; }

    public BonusStagePopup bonusStagePopup;
    public Image titleImage;
    public Transform bonusStageParent;
    public Transform bonusStageControllerParent;
    public BonusStageLoadingImage closeAnimation;
    public CameraFilterPack_TV_Distorted cameraFilter1;
    public AnalogTV cameraFilter2;

    BonusStage m_CurrentBonusStage;
    BonusStageController m_BonusStageController;

    bool m_IsStart = false;

    /// <summary>
    /// This is compared with SystemInfo.systemMemorySize, which Unity reports in megabytes. Above
    /// 1000 both camera filters are enabled; at 1000 or below both are disabled.
    /// </summary>
    const int memoryLimit = 1000;

    public void Init(GameObject bonusStageObject, GameObject bonusStageControllerObject)
    {
        if (SystemInfo.systemMemorySize > memoryLimit)
        {
            cameraFilter1.enabled = true;
            cameraFilter2.enabled = true;
        }
        else
        {
            cameraFilter1.enabled = false;
            cameraFilter2.enabled = false;
        }

        // This needs bonusStageId to be set before Init runs. For the id "WitchIdol" the path is
        // "Ui/BonusStageTitles/WitchIdolTitle".
        titleImage.sprite = Resources.Load<Sprite>("Ui/BonusStageTitles/" + bonusStageId + "Title");

        GameObject inst = Instantiate(bonusStageObject);
        inst.transform.SetParent(bonusStageParent, false);
        m_CurrentBonusStage = inst.GetComponent<BonusStage>();

        inst = Instantiate(bonusStageControllerObject);
        inst.transform.SetParent(bonusStageControllerParent, false);
        m_BonusStageController = inst.GetComponent<BonusStageController>();

        // The totals reset on each Init, so they only add up plays made since this stage was set
        // up.
        m_Score = 0;
        m_Gold = 0;

        // The stage is initialized before the controller, which receives this manager. m_IsStart
        // is set last, so no input reaches the stage before both are ready.
        m_CurrentBonusStage.Init();
        m_BonusStageController.Init(this);

        m_IsStart = true;
    }

    /// <summary>
    /// Registering on enable and cancelling on disable ties the back-key handler to the time this
    /// object is active.
    /// </summary>
    void OnEnable()
    {
        ApplicationManager.Instance.SetBackKeyEvent(OnClickOffButton);
    }

    void OnDisable()
    {
        ApplicationManager.Instance.CancelBackKeyEvent(OnClickOffButton);
    }

    /// <summary>
    /// Like the other input handlers, this drops events while m_IsStart is false, which covers the
    /// time before Init and after GotoMainMenu.
    /// </summary>
    public void OnButtonClick(int buttonIndex)
    {
        if (m_IsStart)
        {
            m_CurrentBonusStage.OnButtonClick(buttonIndex);
        }
    }

    public void OnButtonPointerDown(int buttonIndex)
    {
        if (m_IsStart)
        {
            m_CurrentBonusStage.OnButtonPointerDown(buttonIndex);
        }
    }

    public void OnButtonPointerUp(int buttonIndex)
    {
        if (m_IsStart)
        {
            m_CurrentBonusStage.OnButtonPointerUp(buttonIndex);
        }
    }

    public void OnJoyStickMove(Vector2 moveDistance)
    {
        if (m_IsStart)
        {
            m_CurrentBonusStage.OnJoyStickMove(moveDistance);
        }
    }

    internal void OnStopJoyStick()
    {
        if (m_IsStart)
        {
            m_CurrentBonusStage.OnStopJoyStick();
        }
    }

    public void OnClickOffButton()
    {
        bonusStagePopup.Show(GameData.Instance.texts["BonusGame_Turnoff"], false, GotoMainMenu, null);
    }

    public void GotoMainMenu()
    {
        SoundManager.Instance.StopMusic();

        // Physics2D.gravity is a global setting, so it is put back to the default before leaving
        // the stage.
        Physics2D.gravity = MetaData.DEFAULT_GRAVITY;

        // Clearing the flag stops input from being forwarded during the closing animation.
        m_IsStart = false;

        closeAnimation.finishAnimation = FinishCloseAnimation;
        closeAnimation.StartAnimation();
    }

    void FinishCloseAnimation()
    {
        GlobalUi.Instance.sceneLoader.GotoMainMenu(SceneLoader.TransitionType.None);
    }

    int m_Score = 0;
    int m_Gold = 0;

    //기록을 갱신하면 true 리턴
    public bool SetPlayedBonusStage(string bonusStageId, int score, int gainGold)
    {
        // Saving and leaderboard submission below happen only when this reports a new record.
        // Submission also requires the game service to be connected.
        bool isHighScore = Global.Instance.AddBonusStageHighScore(bonusStageId, score);

        string newMark = "";

        if (isHighScore)
        {
            Global.Instance.SaveBonusStages();

            // newMark stays empty for ordinary plays, so the first placeholder of the popup text
            // is blank.
            newMark = "<color=#FF0099>" + GameData.Instance.texts["NewMark"] + "</color>";

            if (NativeManager.Instance.IsGameServiceConnected())
            {
                NativeManager.Instance.SubmitScore(bonusStageId, score);
            }
        }

        m_Score += score;
        m_Gold += gainGold;

        // The popup data is written only when accumulated gold is positive. The "#,##0" format
        // adds group separators, so 12345 becomes "12,345".
        if (m_Gold > 0)
        {
            Global.Instance.bonusStageGainGoldPopupData =
                string.Format(GameData.Instance.texts["BonusStageGainGoldPopup"], newMark, m_Score.ToString("#,##0"), m_Gold.ToString("#,##0"));
        }

        return isHighScore;
    }
}
