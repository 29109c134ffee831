using UnityEngine;
using UnityEngine.UI;

public class MenuHelmet : AtlasPivotToPositionUpdate
{
	protected override void LateUpdate ()
	{
		// The sprite is swapped for the menu's copy by name every frame before the base class
		// runs, so the base works on the menu sprite.
		image.sprite = MainMenuLoadManager.Instance.GetSprite ("Player/Helmets/", image.sprite.name);
		base.LateUpdate ();
	}
}
