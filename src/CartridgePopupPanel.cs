/*
 * Popup that shows a gained cartridge's localized name and large thumbnail, using the item id
 * passed as the first value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CartridgePopupPanel : BasePopup {
    public Image cartridgeIcon;
    public Text nameText;

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values) {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

        // Bonus stage thumbnails are loaded before the GetSprite lookup below.
        GameResultLoadManager.Instance.LoadBonusStageThumbnails();

        string itemId = values[0];
        // The segment after the first underscore names the thumbnail, so "A_B_C" gives "B". An id
        // with no underscore makes this index throw.
        string eventName = itemId.Split('_')[1];

        nameText.text = GameData.Instance.texts[GameData.Instance.items[itemId].name];
        cartridgeIcon.sprite = GameResultLoadManager.Instance.GetSprite("Ui/BonusStageThumbnail", "CartridgeLarge_" + eventName);
    }
}
