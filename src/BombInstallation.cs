/*
 * One bomb slot whose image switches between two assigned sprites, depending on the flag passed to
 * ChangeCondition.
 */
using UnityEngine;
using UnityEngine.UI;

public class BombInstallation : MonoBehaviour {
    public Image image;

    public Sprite deactiveSprite;
    public Sprite activeSprite;

    public void ChangeCondition(bool isActive ) {
        if (isActive) {
            image.sprite = activeSprite;
        } else {
            image.sprite = deactiveSprite;
        }
    }
}
