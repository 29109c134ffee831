/*
 * Shows the mark if its own type or any additional type has something new. It checks the extra
 * types only when the main type has nothing, and stops at the first hit.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiNewMarkViewer : NewMarkViewer
{
	public NewMarkManager.NewIconMarkType[] additionalMarkTypeArray;

	public override void Refresh ()
	{
		bool existNewMark = NewMarkManager.Instance.HasNew(markType);
		if (!existNewMark) {
			for (int i = 0; i < additionalMarkTypeArray.Length; i++) {
				if (NewMarkManager.Instance.HasNew (additionalMarkTypeArray [i])) {
					existNewMark = true;
					break;
				}
			}
		}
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
