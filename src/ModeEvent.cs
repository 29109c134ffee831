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

	/// <summary>
	/// On a game-mode day the event sprite and label are shown, otherwise the normal ones; the
	/// label only changes once game data is loaded.
	/// </summary>
	public override void Reset ()
	{
		if (Utils.IsGameModeDay ()) {
			iconImage.sprite = eventSprite;
			iconImageAnimator.SetTrigger (MetaData.POPUP_CLOSE);
			if (GameData.Instance.isInitialized) {
				modeText.text = GameData.Instance.bundleData [eventStringId];
			}
		} else {
			iconImage.sprite = normalSprite;
			iconImageAnimator.SetTrigger (MetaData.ICON_SHOW);
			if (GameData.Instance.isInitialized) {
				modeText.text = GameData.Instance.bundleData [stringId];
			}
		}
		// Sprites may differ in size, so the image is resized after each swap.
		iconImage.SetNativeSize();
	}
}
