/*
 * Turns pointer drags on a joystick knob into movement commands for the bonus stage controller.
 * Pointer down clears the accumulated offset. Each drag adds the pointer delta, clamps the result
 * to a circle, and reports it once it leaves a dead zone. Pointer up stops the controller and
 * recenters the knob.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BonusGameJoyStick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    public BonusStageController bonusStageController;
    private float sensibilityPercent;
    private float circleRadius = 20f;
    private Vector2 dragVector;

    private float dragThreshold;
    private bool m_IsDragged;

    public void OnPointerUp(PointerEventData eventData)
    {
        // Stop is sent on every release, even when the drag never passed the threshold and no move
        // was reported.
        bonusStageController.OnStopJoyStick();
        dragVector = Vector2.zero;
        transform.localPosition = dragVector;
    }

    public void OnValidate()
    {
        if (sensibilityPercent > 0.7f)
        {
            Debug.LogWarning("sensibilityPercent is too Big, recommand sensibilityPercent < 0.7");
        }
    }

    private void Awake()
    {
        // The threshold is squared so it can be compared directly with sqrMagnitude in OnDrag. For
        // example, a value of 0.5 gives (20*0.5)^2 = 100, which is a 10-unit dead zone.
        dragThreshold = circleRadius * sensibilityPercent * (circleRadius * sensibilityPercent);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        dragVector = Vector2.zero;
        m_IsDragged = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The offset is the sum of all deltas since pointer down, not the current pointer
        // position.
        dragVector += eventData.delta;
        float magnitude = dragVector.sqrMagnitude;

        // Once set, the flag stays true until the next pointer down, even if the knob returns
        // inside the dead zone.
        if (!m_IsDragged && magnitude > dragThreshold)
        {
            m_IsDragged = true;
        }

        if (magnitude > circleRadius * circleRadius)
        {
            // A drag offset of (30,40) has a squared length of 2500, which exceeds 400, so it
            // becomes (12,16) on the radius-20 rim.
            dragVector = dragVector.normalized * circleRadius;
        }

        if (m_IsDragged)
        {
            bonusStageController.OnJoyStickMove(dragVector);
        }

        transform.localPosition = dragVector;
    }
}
