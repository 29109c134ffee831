/*
 * On Reset, uses the event icon, close trigger and event text when Utils.IsGameModeDay() is true,
 * and otherwise the normal icon, show trigger and base string. Text only changes once game data is
 * loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeEvent : UiTextConverter
{
	public string eventStringId;
	public Image iconImage;
	public Sprite normalSprite;
	public Sprite eventSprite;
	public Text modeText;
	public Animator iconImageAnimator;

	public override void Reset ()
	{
		if (Utils.IsGameModeDay ()) {
			iconImage.sprite = eventSprite;
			iconImageAnimator.SetTrigger (MetaData.Close);
			if (GameData.Instance.isInitialized) {
				modeText.text = GameData.Instance.texts [eventStringId];
			}
		} else {
			iconImage.sprite = normalSprite;
			iconImageAnimator.SetTrigger (MetaData.ShowTrigger);
			if (GameData.Instance.isInitialized) {
				modeText.text = GameData.Instance.texts [stringId];
			}
		}
		iconImage.SetNativeSize();
	}
}
