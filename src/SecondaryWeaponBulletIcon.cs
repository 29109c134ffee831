/*
 * Swaps one bullet icon's sprite between its enabled and disabled images; Init resets it to
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class SecondaryWeaponBulletIcon : MonoBehaviour {
	public Image image;
	public Sprite enabledImage;
	public Sprite disabledImage;

	public void Init() {
		image.sprite = enabledImage;
	}

	public void SetEnabled(bool enabled) {
		if(enabled) {
			image.sprite = enabledImage;
		}
		else {
			image.sprite = disabledImage;
		}
	}
}
