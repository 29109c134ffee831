using UnityEngine;

public class FishingTime : BonusStage
{
    public float rodSpeed = 1f; // 낚시대 늘어나는 정도
    public float lineSpeed = 1f;    // 낚시줄 늘어나는 정도
    public float minRodSize = 0.2f; // 낚시대 길이 최솟값
    public float maxRodSize = 3f;   // 낚시대 길이 최대값
    public float lineUpSpeed = 0.1f;    // 낚시줄이 당겨지는 정도
    public float catctingSuccessY = 0.25f;  // 낚시줄 길이가 어떻게 되면 낚시 성공으로 볼 것인지?
    public AudioClip fireButtonClip;
    public AudioClip reelDownClip;
    public AudioClip reelUpClip;
    public AudioClip catchFishClip;
    public AudioClip missingFishClip;
    public AudioClip successClip;
    public Sprite successImage;
    public Sprite failImage;
    public ImageAutoDeactive mentImageViewer;
    public Sprite timeOverImage;
    public FishingTimeHook hook;
    public Transform fishingRod;
    public float upSpeed = 0.3f;    // 버튼 누르지 않았을 때의 낚시줄 당겨지는 정도
    public float upSpeed_Pressed = 1f;  // 버튼 누르고 있을 때의 낚시술 당겨지는 정도

    private Vector3 m_FishingRodScale; // 낚시대 길이
    private Vector2 m_MoveSpeed = Vector2.zero; // 조이스틱의 이동 방향과 강도
    private bool m_IsInMove;    // 조이스틱 이동 중인지 판단하는 변수(조이스틱 이동 중에는 낚시대나 낚시줄이 늘어나도록)    
    private bool m_IsButtonPressed; // 버튼 눌러진 상태인지 판단하는 변수(버튼 눌러.지면 upSpeed값이 바뀜)
    private FishingTimeFish m_CatchingFish; // 낚을려고 하는 물고기

    public FishingTimeFish catchingFish { get { return m_CatchingFish; } }  // 낚시되고 있는 물고기 프로퍼티

    // 시작버튼 누를 시
    protected override void StartGame()
    {
        base.StartGame();
        // The working scale starts from the rod's current scale each game, and all later growth
        // builds on it.
        m_FishingRodScale = fishingRod.localScale;

        //물고기 regen 처리(낚시 중 게임 끝난 경우 돌아가지 않은 물고기들 다시 regen)
        if (m_CatchingFish != null)
        {
            m_CatchingFish.Regen();
            m_CatchingFish = null;
            hook.SetCatchFish(m_CatchingFish);
        }
    }

    // 제한시간 초과시
    protected override void StartGameTimeOver()
    {
        base.StartGameTimeOver();

        mentImageViewer.SetImage(timeOverImage, 3f, GotoResult);
        SoundManager.Instance.StopEffect2Loop();
        SoundManager.Instance.StopEffect2();
    }
    
    // 게임 진행 중의 매프레임마다 호출되는 함수
    protected override void UpdateGame()
    {
        if (m_IsGameTimeOver)
        {
            return;
        }

        if (m_IsInMove)
        {
            m_FishingRodScale.x += m_MoveSpeed.x * rodSpeed * Time.deltaTime;   // 낚시대 길이 증가 처리
            // Clamped to min and max in that order. With the defaults the rod x-scale stays within
            // 0.2 to 3.
            m_FishingRodScale.x = Mathf.Min(maxRodSize, m_FishingRodScale.x);
            m_FishingRodScale.x = Mathf.Max(minRodSize, m_FishingRodScale.x);
            fishingRod.localScale = m_FishingRodScale;

            // The line length is frozen while a fish is hooked. Reeling is then driven by the
            // fish's own upward movement.
            if (m_CatchingFish == null)
            {
                hook.AddMove(m_MoveSpeed.y * lineSpeed * Time.deltaTime);   // 낚시줄 늘어나게 처리
            }
        }

        if (m_CatchingFish != null)
        {
            // The hook follows the fish, so this checks the fish's height. Scoring happens only
            // once it rises to catctingSuccessY.
            if (hook.transform.localPosition.y >= catctingSuccessY) // 낚시줄이 catchingSuccessY 위치에 도달 한 경우=낚시 성공
            {
                score += m_CatchingFish.score;
                m_CatchingFish.Regen();
                m_CatchingFish = null;
                hook.SetCatchFish(m_CatchingFish);
                mentImageViewer.SetImage(successImage, 0.5f, null);
                SoundManager.Instance.StopEffect2Loop();
                SoundManager.Instance.StopEffect2();
                SoundManager.Instance.PlayEffect(successClip);
            }
            else
            {
                // The reel speed is pushed to the fish every frame, so a press or release takes
                // effect on the next frame.
                if (m_IsButtonPressed)  // 버튼 누른 경우=낚시줄 올리는 속도 높이기
                {
                    m_CatchingFish.SetUpSpeed(upSpeed_Pressed);
                }
                else
                {
                    m_CatchingFish.SetUpSpeed(upSpeed);
                }
            }
        }
    }

    // 낚시대 길이 조절하는 조이스틱 실행 시 호출되는 함수
    public override void OnJoyStickMove(Vector2 moveDistance)
    {
        m_MoveSpeed = moveDistance;
        m_IsInMove = true;

        // The reel-down loop plays only when no fish is hooked, so it does not replace the reel-up
        // loop.
        if (m_CatchingFish == null)
        {
            SoundManager.Instance.PlayEffect2Loop(reelDownClip);
        }
    }

    // 낚시대 길이 조절 조재이스틱 종료 시 호출되는 함수
    public override void OnStopJoyStick()
    {
        m_IsInMove = false;
        m_MoveSpeed = Vector2.zero;

        // While a fish is hooked the reel-up loop keeps playing after the joystick is released.
        if (m_CatchingFish == null)
        {
            SoundManager.Instance.StopEffect2Loop();
            SoundManager.Instance.StopEffect2();
        }
    }

    // 버튼 누를 시 호출되는 함수
    public override void OnButtonPointerDown(int buttonIndex)
    {
        if (m_CurrentState == State.Game)
        {
            if (m_CurrentState == State.Game)
            {
                if (buttonIndex == 1)   // 버튼 넘버 0, 1, 2 중 1번 버튼 일 시
                {
                    m_IsButtonPressed = true;
                    SoundManager.Instance.PlayEffect(fireButtonClip);
                }
            }
        }
    }

    // 버튼 땔 시 호출되는 함수
    public override void OnButtonPointerUp(int buttonIndex)
    {
        if (m_CurrentState == State.Game)
        {
            if (buttonIndex == 1)   // 버튼 넘버 0, 1, 2 중 1번 버튼 일 시
            {
                m_IsButtonPressed = false;
            }
        }
    }

    // 상어에게 부딪혔을 때 호출되는 함수
    public void hitToShark()
    {
        // Called by the hooked fish when it hits a shark: this clears the hook, and the fish regens
        // itself.
        m_CatchingFish = null;
        hook.SetCatchFish(m_CatchingFish);
        mentImageViewer.SetImage(failImage, 0.5f, null);
        SoundManager.Instance.PlayEffect(missingFishClip);
        SoundManager.Instance.StopEffect2Loop();
        SoundManager.Instance.StopEffect2();
    }

    // 물고기 낚았을 때 호출되는 함수
    public void hitToPlayer(FishingTimeFish fish)
    {
        // The hook then follows this fish in LateUpdate until it is cleared.
        m_CatchingFish = fish;
        hook.SetCatchFish(fish);
        SoundManager.Instance.PlayEffect(catchFishClip);
        SoundManager.Instance.PlayEffect2Loop(reelUpClip);
    }
}
