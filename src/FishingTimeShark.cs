using UnityEngine;

public class FishingTimeShark : MonoBehaviour {
    public FishingTime main;
    public Animator animator;

    public float minSpeed = 0.2f;   // 물고기 이동속도 최솟값
    public float maxSpeed = 0.35f;  // 물고기 이동속도 최댓값
    public float minMoveDistance = 0.5f;  // 물고기 최소 이동거리 
    public float maxMoveDistance = 5f;  // 물고기 최대 이동거리
    public float minLeftPosition = 0.1f;    // 화면 왼쪽 끝 위치
    public float maxRightPosition = 2f; // 화면 오른쪽 끝 위치

    protected float leftMoveDistance;   // 남은 이동거리
    protected bool isRight; // 현재 오른쪽으로 이동 중인지 판단하는 변수
    protected float m_NowSpeedMultiply = 1f;
    protected Vector3 m_MoveDirection = Vector3.zero;

    protected virtual void Start()
    {
        // ResetValue flips the direction first, so every shark or fish starts moving right.
        isRight = false;
        ResetValue();
    }

    // 값 재조정
    protected void ResetValue()
    {
        // Each reset reverses the direction, then picks a new random distance and speed.
        isRight = !isRight;
        leftMoveDistance = Random.Range(minMoveDistance, maxMoveDistance);  // 남은 이동거리 리셋
        // The sign follows the direction: negative for left, positive for right.
        m_MoveDirection.x = Random.Range(minSpeed, maxSpeed) * (!isRight ? -1 : 1); // 이동속도 조정
        if (isRight == true)
        {
            // A negative x-scale mirrors the sprite to face right.
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y);
        }
    }

    protected virtual void Update()
    {
        if (main.isGameTimeOver == true)
        {
            return;
        }

        transform.Translate(m_MoveDirection * Time.deltaTime * m_NowSpeedMultiply);
        leftMoveDistance = leftMoveDistance - Mathf.Abs(m_MoveDirection.x) * Time.deltaTime * m_NowSpeedMultiply;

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
}
