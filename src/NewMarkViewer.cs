/*
 * Shows or hides a marker for one mark type, toggling newMarkTarget or, without one, this object's
 * Image and Text. Each enable waits until Global is initialized, then refreshes once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NewMarkViewer : MonoBehaviour
{
	public NewMarkManager.NewIconMarkType markType;
	public GameObject newMarkTarget;
	protected Image image;
	protected Text text;

	void Awake ()
	{
		// With a target set, image and text stay null and Refresh only toggles the target.
		if (newMarkTarget) {
			return;
		}
		image = gameObject.GetComponent<Image> ();
		text = gameObject.GetComponent<Text> ();
		if (image) {
			image.enabled = false;
		}
		if (text) {
			text.enabled = false;
		}
	}

	void OnEnable ()
	{
		StartCoroutine (DelayRefresh ());
	}

	IEnumerator DelayRefresh ()
	{
		while (true) {
			if (Global.HasInstance && Global.Instance.isInitialized) {
				Refresh ();
				yield break;
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	[ContextMenu ("refresh")]
	public virtual void Refresh ()
	{
		bool existNewMark = NewMarkManager.Instance.HasNew (markType);

		if (newMarkTarget) {
			newMarkTarget.SetActive (existNewMark);
		} else {
			if (image) {
				image.enabled = existNewMark;
			}
			if (text) {
				text.enabled = existNewMark;
			}
		}
	}
}
