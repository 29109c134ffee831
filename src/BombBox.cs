/*
 * Runs a timed bonus stage in which boxes arrive on a conveyor and the player fires at or skips
 * each one. StartGame sets up the conveyor and enters Moving; an external call to CheckFire
 * switches to WaitInput, where UpdateGame drains a timer gauge until button 0 (skip) or 1 (fire)
 * is pressed or time runs out. Firing plays an animation and relies on FinishFire being called
 * afterwards; misses wait in Hit until FinishFireFail or FinishFail restarts the conveyor. The
 * m_IsGameTimeOver flag stops any of these paths from restarting play after the game ends.
 */
using UnityEngine;

public class BombBox : BonusStage
{
    private enum GameState
    {
        Moving,
        WaitInput,
        Hit,
        Fire,
        TimeOver,
    }

    #region Editor Field
    [Header ("Audios")]
    public AudioClip fireButtonClip;
    public AudioClip skipButtonClip;
    public AudioClip missClip;
    public AudioClip bombExplosionClip;

    public ImageAutoDeactive mentImageViewer;
    public Sprite[] successMentImages;
    public Sprite missImage;
    public Sprite timeOverImage;

    public BombBoxLeo leo;
    public BombBoxConveyor conveyor;

    public RectTransform fireTimerGageTransform;

    [Header ("Game")]
    public int[] scores = new int[] { 5, 3, 1 };
    public float[] scoreSplits = new float[] { .3f, .6f, 1f };
    public int skipGoodBoxScore = -2;
    public float goodBoxRate = .66f;
    public int sameBoxCountLimite = 3;
    #endregion

    #region Temp Field    
    private GameState m_CurrentGameState;
    private float m_FireTimeLimit;
    private float m_FireElapseTime;

    private bool m_LastBoxIsGood;
    private int m_SameBoxCount;
    #endregion

    /// <summary>
    /// Only logs an error when the three arrays differ in length; it changes nothing, so FinishFire
    /// could still index past successMentImages.
    /// </summary>
    public void OnValidate()
    {
        if (scores.Length != scoreSplits.Length || scores.Length != successMentImages.Length)
        {
            Debug.LogError("Scores and ScoreSplits and successMentImages must same length!");
        }
    }

    /// <summary>
    /// Limits runs of the same box kind. With a limit of 3, four good boxes in a row return true,
    /// true, true, false; a box of the other kind resets the run to 1.
    /// </summary>
    public bool AddedBox(bool isGoodBox)
    {
        if (isGoodBox != m_LastBoxIsGood)
        {
            m_LastBoxIsGood = isGoodBox;
            m_SameBoxCount = 1;

            return true;
        }
        else
        {
            m_SameBoxCount++;

            return m_SameBoxCount <= sameBoxCountLimite;
        }
    }

    protected override void StartGameTimeOver()
    {
        base.StartGameTimeOver();

        m_CurrentGameState = GameState.TimeOver;

        // In infinity mode the stage only ends through a mistake, so the miss image is shown
        // instead of the time-over one.
        if(inInfinityMode)
        {
            mentImageViewer.SetImage(missImage , 3f , GotoResult);
        }
        else
        {
            mentImageViewer.SetImage(timeOverImage , 3f , GotoResult);
        }
    }

    #region Move
    void StartMoveConveyor(bool isSuccess = false)
    {
        if (m_IsGameTimeOver)
            return;

        if (isSuccess)
        {
            leo.StartFireSuccess();
        }
        else
        {
            leo.StartIdle();
        }

        conveyor.StartGame();

        leo.ResumeAnimation();

        m_CurrentGameState = GameState.Moving;
    }
    #endregion

    #region Game
    public void CheckFire()
    {
        // The animation is paused before the time-over check, so Leo stops even when no new input
        // wait begins.
        leo.PauseAnimation();

        if (m_IsGameTimeOver)
            return;

        m_FireElapseTime = 0f;

        m_CurrentGameState = GameState.WaitInput;
    }

    protected override void UpdateGame()
    {
        switch (m_CurrentGameState)
        {
            case GameState.WaitInput:
                m_FireElapseTime += Time.deltaTime;

                // The gauge shrinks linearly with elapsed time: after 0.25 s with a 1 s limit its
                // x scale is 0.75, and Max keeps it from going negative.
                fireTimerGageTransform.localScale = new Vector3(Mathf.Max(0f, 1f - m_FireElapseTime / m_FireTimeLimit), 1f);

                if (m_FireElapseTime >= m_FireTimeLimit)
                {
                    StartFail();
                }
                break;
            case GameState.Moving:
                conveyor.UpdateChkeTime();
                break;
        }
    }    

    void StartFire()
    {
        m_CurrentGameState = GameState.Fire;

        leo.StartFire();

        SoundManager.Instance.PlayEffect(fireButtonClip);
    }

    public void FinishFire()
    {
        if (m_IsGameTimeOver)
            return;

        // The first split that the elapsed time does not exceed picks the reward; with the default
        // arrays, firing after 0.45 s skips 0.3, matches 0.6 and adds 3 points.
        if (conveyor.IsGoodBox(true)) // 배드박스를 선택했으나,
        {
            for (int i = 0; i < scoreSplits.Length; i++)
            {
                if (m_FireElapseTime <= scoreSplits[i])
                {
                    score += scores[i];

                    mentImageViewer.SetImage(successMentImages[i], .5f);

                    break;
                }
            }

            StartMoveConveyor(true);            
        }
        else
        {
            SoundManager.Instance.PlayEffect(bombExplosionClip);            

            m_CurrentGameState = GameState.Hit;

            leo.StartFireFail();

            if(inInfinityMode)
            {
                StartGameTimeOver();
            }
        }
    }

    public void FinishFireFail()
    {
        StartMoveConveyor(false);
    }

    void StartFail()
    {
        leo.StartFail();

        SoundManager.Instance.PlayEffect(bombExplosionClip);        

        // In infinity mode a timeout ends the game at once; otherwise the stage sits in Hit until
        // FinishFail restarts the conveyor.
        if(inInfinityMode)
        {
            StartGameTimeOver();
        }
        else
        {
            m_CurrentGameState = GameState.Hit;
        }
    }

    public void FinishFail()
    {
        StartMoveConveyor(false);
    }
    #endregion
    #region Input
    protected override void OnGameButtonClick(int buttonIndex)
	{
        // Input counts only while waiting, so presses during Fire, Hit or Moving are ignored and
        // cannot start a second fire.
        if(m_CurrentGameState == GameState.WaitInput && !m_IsGameTimeOver)
        {
            if (buttonIndex == 0) // Skip Conveyor
            {
                CheckMoveConvevor();
            }
            else if (buttonIndex == 1) // FireButton
            {
                StartFire();
            }

            SoundManager.Instance.PlayEffect(buttonClip);
        }
    }
    void CheckMoveConvevor()
    {
        // Skipping can also be a mistake: the default penalty subtracts 2 points, and
        // StartMoveConveyor runs afterwards in every case but returns early once time is over.
        if (conveyor.IsGoodBox(false)) // 배드박스를 선택했으나,
        {
            if(inInfinityMode)
            {
                StartGameTimeOver();
            }
            else
            {
                score += skipGoodBoxScore;

                mentImageViewer.SetImage(missImage, .5f);

                SoundManager.Instance.PlayEffect(missClip);
            }
        }
        else
        {
            SoundManager.Instance.PlayEffect(skipButtonClip);
        }

        StartMoveConveyor();        
    }
    #endregion

    protected override void StartGame()
    {
        base.StartGame();

        // The fire limit is the last split, so with defaults the player has 1 s to respond.
        m_FireTimeLimit = scoreSplits[scoreSplits.Length - 1];

        // Only the run count is reset here; m_LastBoxIsGood keeps its value between games.
        m_SameBoxCount = 0;

        conveyor.Init();

        StartMoveConveyor();       
    }
}
