/*
 * Keeps a screen element's box inside a display area. Each LateUpdate it first returns to the
 * anchored position recorded in Awake, then shifts by the amount its edges overshoot.
 */
using UnityEngine;

public class InnerPositionCinematicScreen : MonoBehaviour {
	[SerializeField]
	public RectTransform displayAreaRectTransform;

	private RectTransform myRectTransform;
	private RectTransform canvasRectTransform;

	private Vector2 origin = Vector2.zero;

	// ==================== awake
	private void Awake () {
		myRectTransform = GetComponent<RectTransform>();
		canvasRectTransform = transform.parent.GetComponent<RectTransform> ();

		origin = myRectTransform.anchoredPosition;
	}
	

	// ==================== update
	private void LateUpdate () {
		// position
		myRectTransform.anchoredPosition = origin;

		float adjustX = 0.0f;
		float adjustY = 0.0f;
		
		// Edges are taken as the parent canvas's anchored position plus this element's offsets,
		// then compared against the display area's offsets.
		Vector2 wrapMin = canvasRectTransform.anchoredPosition + myRectTransform.offsetMin;
		Vector2 wrapMax = canvasRectTransform.anchoredPosition + myRectTransform.offsetMax;

		// For example, wrapMin.x −20 against an area edge of 0 moves the element 20 right. If both
		// sides overflow, only the min side is corrected, because of the else-if.
		if (wrapMin.x < displayAreaRectTransform.offsetMin.x) {
			adjustX = displayAreaRectTransform.offsetMin.x - wrapMin.x;
		} else if (displayAreaRectTransform.offsetMax.x < wrapMax.x) {
			adjustX = displayAreaRectTransform.offsetMax.x - wrapMax.x;
		}

		if (wrapMin.y < displayAreaRectTransform.offsetMin.y) {
			adjustY = displayAreaRectTransform.offsetMin.y - wrapMin.y;
		} else if (displayAreaRectTransform.offsetMax.y < wrapMax.y) {
			adjustY = displayAreaRectTransform.offsetMax.y - wrapMax.y;
		}

		myRectTransform.anchoredPosition = myRectTransform.anchoredPosition + new Vector2(adjustX, adjustY);
	}
}
