/*
 * Runs a bonus stage where the character jumps across scrolling tiles while a timer counts.
 * StartGame sets up tiles, character, stage gravity and counters. Each frame, UpdateGame advances
 * the world only while the timer runs and the character is not invincible. Falls and bombs route
 * through ReStart: infinity mode ends the run with its score, while other modes pause the timer
 * and start a fade. OnResetPosition and OnFinishFadeOut then reset the course with a time penalty
 * and resume play. Time over restores gravity and shows the result.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class WitchIdol : BonusStage
{
    public AudioClip[] yoshClipArray;
    public AudioClip hitClip;
    public AudioClip otakuClip;
    public AudioClip[] failClipArray;
    public AudioClip[] restartClipArray;

    public ImageAutoDeactive mentImageViewer;
    public Sprite timeOverImage;
    public Sprite decreaseTimeImage;

    public WitchIdolTileController tileController;
    public Sachika sachika;
    public FadeOutAnimation fadeOutAnimation;
    public OtakusController otakusController;
    public Text gainJewelText;
    public Text moveDistanceText;
    public GameObject youshi;

    /// <summary>
    /// Summed from tileController.MoveUpdate on each advancing frame, in game units; the screen
    /// shows it scaled.
    /// </summary>
    private float m_TotalMoveDistance;
    private int m_GainJewelCount;

    public int scorePerJewel = 10;
    public int scorePerMoveDistance = 1;
    public float displayMoveDistanceRate = 10f;  // ゲーム内は1移動に対して、画面には10m増やして表示(笑)
    public int maxJumpCount = 2;
    public float reduceSecAtFail = 5;
    public float moveSpeed = 0.7f;
    public float sachikaJumpPower = 130;

    public override void Init()
    {
        base.Init();
    }

    protected override void StartGame()
    {
        base.StartGame();
        tileController.Init(moveSpeed);
        sachika.Init(sachikaJumpPower, maxJumpCount);
        // The stage gravity from MetaData during play; time over puts normal gravity back.
        Physics2D.gravity = MetaData.Magical_Sosho_Gravity;
        m_GainJewelCount = 0;
        m_TotalMoveDistance = 0;
        sachika.ResetPosition();
        otakusController.ResetPosition();
        sachika.Run();
    }

    protected override void StartGameTimeOver()
    {
        base.StartGameTimeOver();
        // Gravity is global to Physics2D, so leaving the stage value would affect other scenes.
        Physics2D.gravity = new Vector2(0, -9.8f);
        sachika.StopPhysics();
        SetScore();
        // The time-over image shows for 3 seconds, then GotoResult runs as its callback.
        mentImageViewer.SetImage(timeOverImage, 3f, GotoResult);
    }

    void SetScore()
    {
        // With 12 jewels and a distance of 34.2: 12 × 10 + 35 × 1 = 155, since distance rounds up.
        score = m_GainJewelCount * scorePerJewel + Mathf.CeilToInt(m_TotalMoveDistance) * scorePerMoveDistance;
    }

    protected override void UpdateGame()
    {
        if (m_IsGameTimeOver)
        {
            return;
        }

        // m_DecreaseTime is false during the restart fade, which freezes both the character and
        // the world.
        if (m_DecreaseTime)
        {
            if (sachika.UpdateGame())
            {
                otakusController.UpdateGame();
                m_TotalMoveDistance += tileController.MoveUpdate();
                SetTotalMoveDistanceText();
            }
        }
    }

    public override void OnButtonPointerDown(int buttonIndex)
    {
        // buttonIndex is ignored: any button jumps, but only in the Game state while the timer
        // runs.
        if (m_CurrentState == State.Game)
        {
            if (m_DecreaseTime)
            {
                sachika.Jump();
            }
        }
    }

    public void ReStart()
    {
        // The int overload of Random.Range excludes its upper bound, so any clip in the array can
        // be picked.
        SoundManager.Instance.PlayEffect(failClipArray[UnityEngine.Random.Range(0, failClipArray.Length)]);
        if (inInfinityMode)
        {
            SetScore();
            OnResetPosition();
            GotoResult();
        }
        else
        {
            mentImageViewer.SetImage(decreaseTimeImage, 1.5f, null);
            // Stopping the timer flag halts UpdateGame and jumps until OnFinishFadeOut sets it
            // again.
            m_DecreaseTime = false;
            fadeOutAnimation.Start();
        }
    }

    public void OnResetPosition()
    {
        // The penalty is added as elapsed time (5 seconds by default), which shortens the time
        // that remains.
        m_GameElapseTime += reduceSecAtFail;
        UpdateRemainTimeText();
        sachika.Reset();
        tileController.Init(moveSpeed);
        otakusController.ResetPosition();
    }

    public void HitToObstacle()
    {
        otakusController.MoveFoward();
		SoundManager.Instance.PlayEffect(hitClip);
		SoundManager.Instance.PlayEffect(otakuClip);
    }

    public void OnFinishFadeOut()
    {
        // The flag is set even after time over, but the run animation and sound only play while
        // the game is still live.
        m_DecreaseTime = true;
        if (!m_IsGameTimeOver)
        {
            sachika.Run();
            SoundManager.Instance.PlayEffect(restartClipArray[UnityEngine.Random.Range(0, restartClipArray.Length)]);
        }
    }

    public void AddJewelScore()
    {
        m_GainJewelCount++;
        gainJewelText.text = "x" + m_GainJewelCount.ToString("#,##0");
        // Every 10th jewel (10, 20, 30…) shows youshi and plays a random cheer.
        if (m_GainJewelCount % 10 == 0)
        {
            youshi.SetActive(true);
            SoundManager.Instance.PlayEffect(yoshClipArray[UnityEngine.Random.Range(0, yoshClipArray.Length)]);
        }
    }

    void SetTotalMoveDistanceText()
    {
        // A distance of 123.4 with a rate of 10 displays as "1,234m".
        moveDistanceText.text = (m_TotalMoveDistance * displayMoveDistanceRate).ToString("#,##0") + "m";
    }

    protected override void SetScoreText()
    {
    }
}
