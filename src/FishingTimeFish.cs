using UnityEngine;

public class FishingTimeFish : FishingTimeShark
{
    public float speedMultiply = 2f;
    public float catchMoveLimit = 0.3f;
    public Transform rod;
    public int score = 6;
    private Vector3 m_RandomYPosition;
    private bool m_IsCatched;

    protected override void Update()
    {
        if (main.isGameTimeOver)
        {
            return;
        }

        transform.Translate(m_MoveDirection * Time.deltaTime * m_NowSpeedMultiply);
        leftMoveDistance = leftMoveDistance - Mathf.Abs(m_MoveDirection.x) * Time.deltaTime * m_NowSpeedMultiply;

        // Rod tip x in world space is the rod's x-scale plus its x-position.
        float fishingRodMaxX = rod.localScale.x + rod.position.x;

        // A hooked fish that swims past the rod tip by more than catchMoveLimit turns around. It
        // stays hooked.
        if (m_IsCatched)    // 낚시가 될 경우
        {
            if (isRight == false)
            {
                if (transform.position.x < fishingRodMaxX - catchMoveLimit)
                {
                    ResetValue();
                    return;
                }
            }
            else
            {
                if (transform.position.x > fishingRodMaxX + catchMoveLimit)
                {
                    ResetValue();
                    return;
                }
            }
        }

        if (isRight == false && transform.position.x < minLeftPosition) // 물고기가 왼쪽으로 이동 중이며 화면 왼쪽 끝에 다다랐을 시
        {
            ResetValue();
        }
        else if (isRight == true && transform.position.x > maxRightPosition)    // 물고기가 오른쪽으로 이동 중이며 화면 오른쪽 끝에 다다랐을 시
        {
            ResetValue();
        }
        else if (leftMoveDistance < 0)  // 잔여이동거리가 0이하일 시
        {
            ResetValue();
        }
    }

    protected override void Start()
    {
        base.Start();

        // The spawn point is recorded once, and every Regen returns here.
        m_RandomYPosition = transform.position;
    }

    // 충돌 검사
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Obstacle"))   // hit의 Tag가 Obsatcle일 때(장애물과 충돌 시)
        {
            collision.GetComponent<Animator>().SetTrigger(MetaData.HideTrigger);
            // Only the hooked fish is lost from the hook; another fish that swims into a shark
            // only goes back to its spawn point.
            if (main.catchingFish == this)
                main.hitToShark();
            Regen();
        }
        else if (collision.CompareTag("Player") && main.catchingFish == null)  // hit의 Tag가 Player일 때(낚싯줄 부분과 충돌 시)
        {
            main.hitToPlayer(this);
            // A hooked fish moves and animates faster by speedMultiply.
            m_NowSpeedMultiply = speedMultiply;
            animator.speed = m_NowSpeedMultiply;
            m_IsCatched = true;
        }
    }

    public void SetUpSpeed(float speed)
    {
        // Divided because Update multiplies the direction by m_NowSpeedMultiply. For example,
        // speed 1 with multiplier 2 gives y 0.5, which is still 1 unit per second upward.
        m_MoveDirection.y = (speed / m_NowSpeedMultiply);
    }

    public void Regen()
    {
        m_NowSpeedMultiply = 1f;
        ResetValue();
        m_IsCatched = false;
        // Clearing y stops the fish rising after it is released.
        m_MoveDirection.y = 0;
        transform.position = m_RandomYPosition;
    }
}
