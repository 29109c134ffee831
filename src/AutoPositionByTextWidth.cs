/*
 * Shifts a UI element horizontally to make up for changes in a Text's width. Awake records the
 * starting anchored position and a baseline width. Every enable then schedules a repositioning for
 * the end of the frame, offsetting x by the baseline width minus the text's current preferred
 * width, scaled by moveRate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class AutoPositionByTextWidth : MonoBehaviour
{

    public Text targetText;
    public float moveRate = 0.5f;

    /// <summary>
    /// When false, the baseline comes from manualTargetTextWidth instead of the text's
    /// preferredWidth read at Awake.
    /// </summary>
    public bool getTextWithAuto = true;
    public float manualTargetTextWidth = 0;

    private Vector2 originAnchoredPosition;
    private RectTransform rectTransform;
    private float currentTextWidth;

    [ContextMenu("Awake")]
    void Awake()
    {
        if (targetText == null)
        {
            targetText = gameObject.GetComponentInChildren<Text>();
        }
        rectTransform = gameObject.GetComponent<RectTransform>();
        originAnchoredPosition = rectTransform.anchoredPosition;

        if (getTextWithAuto)
        {
            currentTextWidth = targetText.preferredWidth;
        }
        else
        {
            currentTextWidth = manualTargetTextWidth;
        }
    }
    void OnEnable()
    {
        ResetPosition();
    }
    IEnumerator ResetPositionDelay()
    {
        // Repositioning at the end of the frame lets text changes made earlier in that frame show
        // up in preferredWidth.
        yield return new WaitForEndOfFrame();
        ResetPositionNow();
    }
    [ContextMenu("ResetPosition")]
    public void ResetPosition()
    {
        StartCoroutine(ResetPositionDelay());
    }
    public void ResetPositionNow()
    {
        // Example: a baseline of 200, a preferred width of 260 now and a moveRate of 0.5 give x =
        // origin.x - 30; y is kept.
        rectTransform.anchoredPosition = new Vector2(originAnchoredPosition.x + (currentTextWidth - targetText.preferredWidth) * moveRate,
            originAnchoredPosition.y);
    }
}
