/*
 * The RectTransform is placed at the target Text's anchoredPosition plus a fixed offset, then
 * shifted left by the text's preferred width: the full width for Right, half of it for Center. The
 * move is deferred to a coroutine that waits for the end of the frame, and it runs again each time
 * the object is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class PositionOffsetByTextWidth : MonoBehaviour 
{
	public enum Align
	{
		Center,
		Right
	}

	public Align align;
	public Text 	targetText;
	public Vector2  offset;

	private RectTransform rectTransform = null;

	[ContextMenu("ResetPosition")]
	public void ResetPosition()
	{
		StartCoroutine(ResetPositionDelay());
	}

	[ContextMenu("Awake")]
	void Awake()
	{
		// With no Text assigned, the first one found on this object or its children is used.
		if(targetText == null)
		{
			targetText = gameObject.GetComponentInChildren<Text>();
		}

		rectTransform = gameObject.GetComponent<RectTransform>();
	}
	
	void OnEnable()
	{
		ResetPosition();
	}

	IEnumerator ResetPositionDelay()
	{
		yield return new WaitForEndOfFrame();

		var targetRectTransform = ((MaskableGraphic)targetText).rectTransform;
		var newAnchoredPosition		= targetRectTransform.anchoredPosition;
		newAnchoredPosition			+= offset;
		if(align == Align.Right)
		{
			// For example, a preferred width of 80 moves x left by 80 here, or by 40 under Center.
			newAnchoredPosition.x -= targetText.preferredWidth;
		}
		else if(align == Align.Center)
		{
			newAnchoredPosition.x -= (targetText.preferredWidth * 0.5f);
		}

		rectTransform.anchoredPosition	= newAnchoredPosition;
	}
}
