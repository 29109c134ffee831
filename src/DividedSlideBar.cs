/*
 * Shows an integer amount as a row of segment images, where amount n lights segments 0 through n,
 * and lets the user change it by horizontal drag or by tapping. Dragging steps the amount once per
 * threshold of horizontal movement and reports it through the callback only when the drag ends. A
 * tap steps it up by one, wraps past the last segment to 0 and reports at once. Init must set the
 * callback before any report.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DividedSlideBar : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerClickHandler {
    public Image[] dividedImageArray;

    private Action<int> m_valueChangeCallBack;
    private bool m_isDrag = false;
    private bool m_isChanged = false;
    private float m_accumulationDelta = 0;
    private int m_currentAmount;
    private int m_mouseAmount;
    public float valueChangeThreshold = 10;

    //수량을 초기화합니다.
    public void Init(int amount, Action<int> valueChangeCallBack) {
        ChangeCurrentAmount(amount);

        m_valueChangeCallBack = valueChangeCallBack;
    }

    public void OnBeginDrag(PointerEventData eventData) {
        m_accumulationDelta = 0;
        m_isDrag = true;
        m_isChanged = false;
    }

    private void ChangeCurrentAmount(int amount) {
        for(int i = 0; i < dividedImageArray.Length; i++) {
            // With four images and amount 2, images 0 to 2 are shown and image 3 is hidden.
            dividedImageArray[i].enabled = i <= amount;
        }

        m_currentAmount = amount;
        m_isChanged = true;
    }

    public void OnDrag(PointerEventData eventData) {
        m_accumulationDelta += eventData.delta.x;

        // With threshold 10, drag deltas of 4 and 7 add up to 11 and step the amount up once; the
        // sum is then reset, so the next step needs another 10.
        if (m_accumulationDelta >= valueChangeThreshold) {
            m_currentAmount++;
        } else if (m_accumulationDelta <= -valueChangeThreshold) {
            m_currentAmount--;
        }

        if (m_currentAmount != m_mouseAmount) {
            // The clamp stops at the highest index, the same top value a tap reaches before it
            // wraps.
            m_currentAmount = Mathf.Clamp(m_currentAmount, 0, dividedImageArray.Length - 1);
            m_mouseAmount = m_currentAmount;

            m_accumulationDelta = 0;

            ChangeCurrentAmount(m_currentAmount);
        }

    }

    public void OnEndDrag(PointerEventData eventData) {
        m_isDrag = false;

        if (m_isChanged) {
            m_isChanged = false;

            //이벤트 발생.
            m_valueChangeCallBack(m_currentAmount);
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        if (!m_isDrag) {
            m_currentAmount++;

            if (m_currentAmount >= dividedImageArray.Length)
                m_currentAmount = 0;

            ChangeCurrentAmount(m_currentAmount);

            m_valueChangeCallBack(m_currentAmount);
        }
        else {
            m_isDrag = false;
        }
    }
}
