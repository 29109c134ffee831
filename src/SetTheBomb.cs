/*
 * Runs a bomb-setting minigame on top of BonusStage. Each level gives every point a random colour,
 * and the player presses the matching colour button for each point in order while a fuse gauge
 * runs down. Finishing the sequence scores and starts a new level, while a wrong press or an empty
 * gauge plays the hands' hit animation. When that animation finishes, SetTheBombHands calls
 * OnFinishHit, which restarts the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetTheBomb : BonusStage
{
    [Header("Audios")]
    public AudioClip missClip;
    public AudioClip bombExplosionClip;
    public AudioClip[] successClipArray;
    public AudioClip levelSuccessClip;
    public AudioClip skipButtonClip;

    public ImageAutoDeactive mentImageViewer;
    public Sprite successMentImage;
    public Sprite successX2MentImage;
    public Sprite missImage;
    public Sprite timeOverImage;
    public RectTransform fireTimerGageTransform;
    public SetTheBombPoint[] pointArray;
    public GameObject selectMarkObject;
    public SetTheBombHands hands;

    [Header("Game")]
    public int scorePerLevel = 50;
    /// <summary>
    /// If the whole sequence is finished within this many seconds of the level start, scorePerLevel
    /// is doubled.
    /// </summary>
    public float duobleScoreTimeLimit = 2f;
    public float timeLimitPerLevel = 5f;

    enum GameState
    {
        WaitInput,
        Hit,
        TimeOver
    }

    private GameState m_CurrentGameState;
    private int m_CurrentIndex;
    private float m_ElapseTimePerLevel;

    override protected void UpdateGame()
    {
        if (m_IsGameTimeOver)
        {
            return;
        }

        if (m_CurrentGameState == GameState.WaitInput)
        {
            m_ElapseTimePerLevel += Time.deltaTime;
            // The gauge shrinks from 1 to 0. For example, 2 s into a 5 s limit gives 1 - 0.4 =
            // 0.6, and the Max keeps it from going negative.
            fireTimerGageTransform.localScale = new Vector3(Mathf.Max(0, 1 - m_ElapseTimePerLevel / timeLimitPerLevel), 1);

            if (m_ElapseTimePerLevel >= timeLimitPerLevel)
            {
                // StartFail leaves WaitInput, so the timer stops and StartFail is not repeated on
                // the next frames.
                StartFail();
            }
        }
    }

    protected override void StartGameTimeOver()
    {
        base.StartGameTimeOver();

        m_CurrentGameState = GameState.TimeOver;

        if (inInfinityMode)
        {
            mentImageViewer.SetImage(missImage, 3f, GotoResult);
        }
        else
        {
            mentImageViewer.SetImage(timeOverImage, 3f, GotoResult);
        }
    }

    override protected void StartGame()
    {
        base.StartGame();
        StartNextLevel();
    }

    void StartNextLevel()
    {
        if (m_IsGameTimeOver)
            return;

        for (int i = 0; i < pointArray.Length; ++i)
        {
            pointArray[i].SetRandomColor();
        }

        m_CurrentIndex = 0;
        SetSelectMark();

        // The timer restarts only per level, so one limit covers every point in the sequence.
        m_ElapseTimePerLevel = 0f;
        m_CurrentGameState = GameState.WaitInput;
    }

    void StartNextPoint()
    {
        if (m_IsGameTimeOver)
            return;

        ++m_CurrentIndex;
        if (m_CurrentIndex >= pointArray.Length)
        {
            // For example, three correct presses finished 1.5 s after the level start give 100
            // points by default, while 2.5 s gives 50.
            if (m_ElapseTimePerLevel <= duobleScoreTimeLimit)
            {
                mentImageViewer.SetImage(successX2MentImage, 0.50f);
                score += scorePerLevel * 2;
            }
            else
            {
                mentImageViewer.SetImage(successMentImage, 0.50f);
                score += scorePerLevel;
            }

            StartNextLevel();
            SoundManager.Instance.PlayEffect(levelSuccessClip);
        }
        else
        {
            SetSelectMark();
        }
    }

    void SetSelectMark()
    {
        selectMarkObject.transform.position = pointArray[m_CurrentIndex].transform.position;
    }

    override protected void OnGameButtonClick(int buttonIndex)
    {
        if (m_CurrentGameState != GameState.WaitInput)
            return;

        // Button indices must follow the same order as each point's imageArray. The same index
        // also picks the success sound.
        if (pointArray[m_CurrentIndex].selectedColor == buttonIndex)
        {
            hands.Fire();
            StartNextPoint();
            SoundManager.Instance.PlayEffect(successClipArray[buttonIndex]);
        }
        else
        {
            StartFail();
        }
    }

    void StartFail()
    {
        hands.StartHit();

        if (inInfinityMode)
        {
            StartGameTimeOver();
        }
        else
        {
            SoundManager.Instance.PlayEffect(missClip);
            // Hit blocks input until the hands' hit animation calls OnFinishHit, which starts a
            // fresh level.
            m_CurrentGameState = GameState.Hit;
            mentImageViewer.SetImage(missImage, 0.50f);
        }
    }

    public void OnFinishHit()
    {
        if (m_IsGameTimeOver)
        {
            return;
        }

        StartNextLevel();
    }
}
