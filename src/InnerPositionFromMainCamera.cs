/*
 * Each frame, the object's local position is restored to the value captured in Awake, and then its
 * world position is clamped inside the rectangle reported by CameraManager. When the object has a
 * RectTransform, that rectangle shrinks by half its size on every side, so the whole element stays
 * in view.
 */
using UnityEngine;

public class InnerPositionFromMainCamera : MonoBehaviour 
{
	Vector3 initLocalPos;

	void Awake()
	{
		initLocalPos	= transform.localPosition;
	}
	
	void LateUpdate () 
	{
		transform.localPosition = initLocalPos;

		var selfRect		= gameObject.GetComponent<RectTransform>();

		// The min and max rects are used only for their x and y, as the lower-left and upper-right
		// limits.
		var minRect	= SceneSingleton<CameraManager>.Instance.GetCameraViewMinRect();
		var maxRect	= SceneSingleton<CameraManager>.Instance.GetCameraViewMaxRect();
		
		if(selfRect != null)
		{
			// For example, a sizeDelta.x of 100 with pixelsToUnits of 100 moves each side edge
			// inward by 0.5 units.
			minRect.x += selfRect.sizeDelta.x * 0.5f / SceneSingleton<CameraManager>.Instance.pixelsToUnits;
			minRect.y += selfRect.sizeDelta.y * 0.5f / SceneSingleton<CameraManager>.Instance.pixelsToUnits;
			maxRect.x -= selfRect.sizeDelta.x * 0.5f / SceneSingleton<CameraManager>.Instance.pixelsToUnits;
			// The top margin uses half the height, matching the other edges.
			maxRect.y -= selfRect.sizeDelta.y * 0.5f / SceneSingleton<CameraManager>.Instance.pixelsToUnits;
		}

		Vector3 checkedPos 	= transform.position;
		checkedPos.x		= Mathf.Min(maxRect.x, checkedPos.x);
		checkedPos.x		= Mathf.Max(minRect.x, checkedPos.x);
		checkedPos.y		= Mathf.Min(maxRect.y, checkedPos.y);
		checkedPos.y		= Mathf.Max(minRect.y, checkedPos.y);
		transform.position 	= checkedPos;
	}
}
