/*
 * Runs an ice cream serving minigame on top of BonusStage. Each guest places an order of several
 * ice creams, and the player holds the matching button until the cone is filled and then releases
 * it. The release point sets the grade. Control cycles through the guest controller: Enter leads
 * to StartNextLevel and a new order, and success or failure leads to ChangeGuest, Exit and Enter
 * again. UpdateGame drives one timer per order and the fill of the current cone, and input only
 * counts in the WaitInput and Making states.
 */
using UnityEngine;
using UnityEngine.UI;

public class IcecreamShop : BonusStage
{
    [Header("Audios")]
    public AudioClip buttonPressClip;
    public AudioClip buttonReleaseClip;
    public AudioClip icecreamMakeingClip;
    public AudioClip successClip;
    public AudioClip successHalfClip;
    public AudioClip missClip;
    public AudioClip bombExplosionClip;
    public ImageAutoDeactive mentImageViewer;
    public Sprite[] successMentImageArray;
    public Sprite[] successFaceImageArray;
    public Sprite[] icecreamImageArray;
    public Sprite missImage;
    public Sprite missFaceImage;
    public Sprite timeOverImage;
    public Animator yuiHandAnimator;
    public SpriteRenderer yuiFace;
    public GameObject orderBox;
    public OrderIcecream[] orderIcecreamArray;
    public Image[] makingIcecreamArray;
    public GameObject sweatObject;
    public GameObject coinObject;
    public GameObject angryMark;
    public GameObject XMark;
    public IcecreamShopGuest guestController;

    [Header("Game")]
    public float timeLimitPerLevel = 5f;
    public float angryMarkTime = 3f;
    /// <summary>
    /// Points for release grades 0 to 2, indexed by StartSuccess with the grade found in
    /// OnButtonPointerUp.
    /// </summary>
    public int[] scorePerLevelArray = new int[3] { 30, 50, 70 };
    /// <summary>
    /// Ascending fill thresholds. Releasing below the first one fails, releasing between entries i
    /// and i+1 gives grade i, and the last entry is also the overfill limit.
    /// </summary>
    public float[] scoreMakingGradePercentArray = new float[4] { 0.50f, 0.75f, 0.90f, 1.05f };
    public float icecreamMakeSpeed = 1f;

    private GameState m_CurrentGameState;
    /// <summary>
    /// Points earned within the current order. They reach score only when every ice cream in the
    /// order is done, so a failure part way through loses them.
    /// </summary>
    private int m_ScoreAtLevel;
    private int m_CurrentIcecreamLevel;
    private float m_IcecreamFillAmount;
    private float m_ElapseTimePerLevel;
    private float m_MakingPercentLimit;

    override protected void StartGame()
    {
        base.StartGame();

        // Overfilling is judged against the last grade threshold, which is 1.05 by default.
        m_MakingPercentLimit = scoreMakingGradePercentArray[scoreMakingGradePercentArray.Length - 1];
        m_CurrentGameState = GameState.GuestChange;
        guestController.Enter();
    }

    public void StartNextLevel()
    {
        if (m_IsGameTimeOver)
            return;

        // Resets the face, the hand animation and the cones left over from the previous guest
        // before the new order is drawn.
        yuiFace.sprite = successFaceImageArray[0];
        yuiHandAnimator.speed = 0;
        m_ScoreAtLevel = 0;
        angryMark.SetActive(false);

        for (int i = 0; i < makingIcecreamArray.Length; ++i)
        {
            makingIcecreamArray[i].fillAmount = 0f;
        }

        ChangeOrder();
    }

    void ChangeOrder()
    {
        // numIter is not reset per slot, so all slots together get at most 50 redraws. After that,
        // two neighbouring slots may repeat the same ice cream, which keeps a one-image array from
        // looping forever.
        int lastCreamIndex = -1;
        int currCreamIndex;
        int numIter = 0;
        int orderIndex;

        for (orderIndex = 0; orderIndex < orderIcecreamArray.Length; ++orderIndex)
        {
            //lastCreamIndex와 같은 아이스크림은 등록하지 않는다
            do
            {
                currCreamIndex = Random.Range(0, icecreamImageArray.Length);
            }
            while (lastCreamIndex == currCreamIndex && ++numIter < 50);
            lastCreamIndex = currCreamIndex;

            orderIcecreamArray[orderIndex].SetIcecream(icecreamImageArray[currCreamIndex], currCreamIndex);
        }

        //손님 말풍선 활성화
        orderBox.SetActive(true);
        //레벨 타이머 초기화
        m_ElapseTimePerLevel = 0f;
        m_CurrentIcecreamLevel = 0;

        StartNextIcecreamLevel();
    }

    void StartNextIcecreamLevel()
    {
        m_IcecreamFillAmount = 0f;
        m_CurrentGameState = GameState.WaitInput;
    }

    void StartMaking(int buttonIndex)
    {
        // Shows the pressed flavour in the current cone even when it is wrong. A wrong pick is
        // left at 0.2 fill so the mistake is visible.
        makingIcecreamArray[m_CurrentIcecreamLevel].sprite = icecreamImageArray[buttonIndex];

        //선택한 버튼이 현재 레벨에 해당하는 아이스크림이 아니라면 실패
        if (orderIcecreamArray[m_CurrentIcecreamLevel].index != buttonIndex)
        {
            makingIcecreamArray[m_CurrentIcecreamLevel].fillAmount = 0.2f;
            StartFail();
            return;
        }

        m_CurrentGameState = GameState.Making;
        yuiHandAnimator.speed = 1;

        SoundManager.Instance.PlayEffect(buttonPressClip);
        SoundManager.Instance.PlayEffectLoop(icecreamMakeingClip);
    }

    void StartSuccess(int index)
    {
        SoundManager.Instance.StopEffectLoop();
        SoundManager.Instance.StopEffect();
        yuiHandAnimator.speed = 0f;
        mentImageViewer.SetImage(successMentImageArray[index], 0.5f);
        yuiFace.sprite = successFaceImageArray[index];
        // With the default arrays, grade 1 adds 50. Two orders graded 1 and 2 add 50 + 70 = 120 to
        // score once the last one is finished.
        m_ScoreAtLevel += scorePerLevelArray[index];
        m_CurrentIcecreamLevel++;

        // If more orders remain, the same guest waits for the next cone. Otherwise the whole order
        // is banked and the guest leaves.
        if (m_CurrentIcecreamLevel < orderIcecreamArray.Length)
        {
            StartNextIcecreamLevel();
            SoundManager.Instance.PlayEffect(successHalfClip);
        }
        else
        {
            score += m_ScoreAtLevel;
            coinObject.SetActive(true);
            ChangeGuest();
            SoundManager.Instance.PlayEffect(successClip);
        }
        SoundManager.Instance.PlayEffect(buttonReleaseClip);
    }

    void StartFail()
    {
        yuiHandAnimator.speed = 0f;
        yuiFace.sprite = missFaceImage;
        sweatObject.SetActive(true);

        // In infinity mode any single failure ends the game. Otherwise the guest just leaves and
        // the game goes on.
        if (inInfinityMode)
        {
            StartGameTimeOver();
        }
        else
        {
            angryMark.SetActive(false);
            XMark.SetActive(true);
            mentImageViewer.SetImage(missImage, 0.5f);

            ChangeGuest();
        }

        SoundManager.Instance.StopEffectLoop();
        SoundManager.Instance.StopEffect();
        SoundManager.Instance.PlayEffect(missClip);
        SoundManager.Instance.PlayEffect(buttonReleaseClip);
    }

    void ChangeGuest()
    {
        // GuestChange makes UpdateGame and OnButtonPointerDown ignore the guest while it exits and
        // a new one enters. The next StartNextLevel comes from the guest's OnEnterFinish.
        m_CurrentGameState = GameState.GuestChange;
        orderBox.SetActive(false);
        angryMark.SetActive(false);
        guestController.Exit();
    }

    override protected void StartGameTimeOver()
    {
        SoundManager.Instance.StopEffectLoop();
        SoundManager.Instance.StopEffect();
        base.StartGameTimeOver();
        // TimeOver is set after the base call so that neither UpdateGame nor the button handlers
        // treat the stage as still running.
        m_CurrentGameState = GameState.TimeOver;
        yuiHandAnimator.speed = 0;

        if (inInfinityMode)
        {
            mentImageViewer.SetImage(missImage, 3f, GotoResult);
        }
        else
        {
            mentImageViewer.SetImage(timeOverImage, 3f, GotoResult);
        }
    }

    override protected void UpdateGame()
    {
        if (m_IsGameTimeOver)
            return;

        //손님 마저링 기다리는 시간
        if (m_CurrentGameState == GameState.WaitInput ||
            m_CurrentGameState == GameState.Making)
        {
            m_ElapseTimePerLevel += Time.deltaTime;

            //화남 표시 
            if (m_ElapseTimePerLevel >= angryMarkTime)
            {
                angryMark.SetActive(true);
            }

            //레벨 시간초과
            if (m_ElapseTimePerLevel >= timeLimitPerLevel)
            {
                StartFail();
                return;
            }

            if (m_CurrentGameState == GameState.Making)
            {
                // At speed 1 the fill reaches the 1.05 limit after 1.05 seconds of holding, and
                // the game fails there without waiting for the release.
                m_IcecreamFillAmount += Time.deltaTime * icecreamMakeSpeed;
                makingIcecreamArray[m_CurrentIcecreamLevel].fillAmount = m_IcecreamFillAmount;

                //아이스크림 오버
                if (m_IcecreamFillAmount >= m_MakingPercentLimit)
                {
                    StartFail();
                    return;
                }
            }
        }
    }

    override public void OnButtonPointerUp(int buttonIndex)
    {
        //버튼을 떼었을 때는
        //현재 재료가 아닌 것은 무시.
        if (orderIcecreamArray.Length > m_CurrentIcecreamLevel &&
            buttonIndex != orderIcecreamArray[m_CurrentIcecreamLevel].index)
        {
            return;
        }

        //마지막 메뉴가 불에 타면서 OnButtonPointerUp 이벤트가 대기열에 쌓이는 경우 때문에 State를 체크할 필요가 있다
        if (m_CurrentState == State.Game &&
           m_CurrentGameState == GameState.Making)
        {
            // Finds the first threshold above the fill. For example, 0.8 fails 0.5 and 0.75 but
            // passes 0.9 at i = 2, so it gives grade 1. A fill under 0.5 stops at i = 0 and fails.
            for (int i = 0; i < scoreMakingGradePercentArray.Length; ++i)
            {
                if (m_IcecreamFillAmount < scoreMakingGradePercentArray[i])
                {
                    if (i == 0)
                    {
                        StartFail();
                    }
                    else
                    {
                        StartSuccess(i - 1);
                    }
                    return;
                }
            }
            // Only reached when the fill is at or above every threshold.
            StartFail();
        }
    }

    override public void OnButtonPointerDown(int buttonIndex)
    {
        if (m_CurrentState == State.Game)
        {
            // Presses during Making or GuestChange are ignored, so only one cone is filled at a
            // time.
            if (m_CurrentGameState == GameState.WaitInput)
            {
                StartMaking(buttonIndex);
                SoundManager.Instance.PlayEffect(buttonClip);
            }
        }
    }

    enum GameState
    {
        GuestChange,
        WaitInput,
        Making,
        OverMake,
        TimeOver
    }
}
