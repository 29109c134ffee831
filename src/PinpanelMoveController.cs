/*
 * Moves the object toward a series of points and reports each arrival through the callback given
 * to Init, which must be set before the first arrival. StartMove activates the object, stores the
 * path and a back position, and heads for the first point. After that, SetNextPosition moves on to
 * the next point or returns false when none are left, and GoBackPosition heads to the back
 * position, whose arrival passes true to the callback.
 */
using UnityEngine;
using System;

public class PinpanelMoveController : MonoBehaviour
{
    public Animator smokeAnimator;

    private Action<bool> arrivedCallback;
    private Vector3[] targetPointArray;
    private Vector3 targetPosition;
    private Vector3 backPosition;
    private uint targetPointIndex;
    private bool isMove;
    private bool isBack = false;
    private float speed = 5.0f;
    private float arrivedDistance = 0.1f;

    /// <summary> 다음 장소로 이동 </summary>
    /// <returns> 이동이 가능하면 true, 더 이상 이동점이 없으면 false </returns>
    public bool SetNextPosition()
    {
        if (targetPointIndex >= targetPointArray.Length)
        {
            isMove = false;
            return false;
        }

        isMove = true;
        // Post-increment: the index already points at the following point once this one is taken.
        targetPosition = targetPointArray[targetPointIndex++];

        SetRotation();

        return true;
    }

    /// <summary> 캐릭터가 시작 위치로 이동(준비 위치로 이동) </summary>
    public void GoBackPosition()
    {
        isMove = true;
        isBack = true;
        targetPosition = backPosition;

        SetRotation();
    }

    void Update()
    {
        if (!isMove)
        {
            return;
        }

        // Covers a fraction of the remaining distance each frame, capped at 1 so it never
        // overshoots. For example, speed 5 with a 0.02 s frame moves 10 percent of the gap.
        transform.position -= (transform.position - targetPosition) * Mathf.Min(1, speed * Time.deltaTime);

        if (Utils.IsArrived(transform.position, targetPosition, arrivedDistance))
        {
            isMove = false;
            arrivedCallback(isBack);
        }
    }

    public void Init(Action<bool> arrivedCallback)
    {
        this.arrivedCallback = arrivedCallback;
    }

    void SetRotation ()
    {
        // 목표 방향을 검사한 후 돌아가는 움직임상 자연스러운 방향의 회전값으로 파라메터 설정.
        transform.rotation = Quaternion.AngleAxis(Utils.CalAngleDegree(transform.position, targetPosition) + 90f, Vector3.forward);

        // 0 / 474 is integer division and evaluates to 0, so the smoke state restarts from its
        // beginning for each new target.
        smokeAnimator.Play(0, 0, 0 / 474);
    }

    public void StartMove(Vector3 startPosition, Vector3[] movePointArray, Vector3 backPosition)
    {
        gameObject.SetActive(true);
        this.isBack = false;
        this.transform.position = startPosition;
        this.targetPointArray = movePointArray;
        this.backPosition = backPosition;
        this.targetPointIndex = 0;
        this.isMove = true;
        SetNextPosition();
    }
}
