/*
 * Every late frame, swaps in the same-named helmet sprite from the menu loader before the base
 * update.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuHelmet : AtlasPivotToPositionUpdate
{
	protected override void LateUpdate ()
	{
		m_Image.sprite = MainMenuLoadManager.Instance.GetSprite ("Player/Helmets/", m_Image.sprite.name);
		base.LateUpdate ();
	}
}
