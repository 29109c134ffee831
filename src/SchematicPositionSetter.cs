/*
 * Pins this UI element to a bottom screen corner chosen by the global left-control setting,
 * applied once at Start.
 */
using UnityEngine;

public class SchematicPositionSetter : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ChangePosition();
	}

	public void ChangePosition() {
		var rectTransform = GetComponent<RectTransform>();

		// Left control gives a bottom-left anchor with a 120-unit right offset; otherwise it sits
		// flush on the bottom-right anchor.
		if(Global.Instance.isLeftControl) {
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = Vector2.zero;
			rectTransform.anchoredPosition = new Vector2(120f, 0f);
		}
		else {
			rectTransform.anchorMin = new Vector2(1f, 0f);
			rectTransform.anchorMax = new Vector2(1f, 0f);
			rectTransform.anchoredPosition = new Vector2(0f, 0f);
		}
	}
}
