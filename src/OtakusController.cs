/*
 * Moves an object forward in quick steps and lets it drift slowly back to where it started.
 * MoveFoward sets a target ahead, and UpdateGame must be called every frame to move toward it.
 */
using UnityEngine;

public class OtakusController : MonoBehaviour
{
    private Vector3 moveTargetPos;
    private Vector3 forwardMoveStartPos;

    public float backMoveSpeed = 0.05f;
    public float forwardMoveSpeed = 0.7f;
    public float forwardMoveDistance = 0.45f;

    void Awake()
    {
        forwardMoveStartPos = transform.localPosition;
        moveTargetPos = forwardMoveStartPos;
    }

    public void ResetPosition()
    {
        transform.localPosition = forwardMoveStartPos;
        moveTargetPos = forwardMoveStartPos;
    }

    public void UpdateGame()
    {
        // A target to the right means a forward step is in progress, which moves at
        // forwardMoveSpeed. Otherwise the target is the start position, approached at the slower
        // backMoveSpeed.
        if (transform.localPosition.x < moveTargetPos.x)
        {
            transform.localPosition = Vector3.MoveTowards
                         (transform.localPosition,
                         moveTargetPos,
                         forwardMoveSpeed * Time.deltaTime);

            if (Utils.IsArrived
                (transform.localPosition,
                moveTargetPos,
                0.01f))
            {
                // Once within 0.01 of the forward target, the target returns to the start, so the
                // next frames take the slow backward branch.
                moveTargetPos = forwardMoveStartPos;
            }
        }
        else
        {
            transform.localPosition = Vector3.MoveTowards
                         (transform.localPosition,
                         moveTargetPos,
                         backMoveSpeed * Time.deltaTime);
        }
    }

    public void MoveFoward()
    {
        // The step is measured from the current position, not the start. Repeated calls push the
        // object further, 0.45 each time by default.
        moveTargetPos = transform.localPosition;
        moveTargetPos.x += forwardMoveDistance;
    }
}
