/*
 * Shows an item's icon with an "x N" count. Every Schematic item shares one generic sprite; other
 * items use the sprite named by their id.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 아이템 아이콘 (개수 포함)
/// </summary>
public class GameResultItemIcon : MonoBehaviour {
    public Text countText;
    public Image iconImage;

    public void SetData(string itemId, int count) {
        if (GameData.Instance.items[itemId].itemType == "Schematic") {
            iconImage.sprite =  GameResultLoadManager.Instance.GetSprite("Items/ItemIcons", "Schematic");
        } else {
            iconImage.sprite =  GameResultLoadManager.Instance.GetSprite("Items/ItemIcons", itemId);
        }
        // Resizes the image to the sprite's own pixel size, since sprites can differ in size.
        iconImage.SetNativeSize();
        countText.text = "x " + count;
    }
}
