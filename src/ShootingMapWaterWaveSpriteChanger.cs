/*
 * Swaps this object's sprite between two assigned sprites. It also runs in edit mode, and both
 * setters fetch the SpriteRenderer on first use.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShootingMapWaterWaveSpriteChanger : MonoBehaviour 
{
	public Sprite originalSprite;
	public Sprite changedSprite;

	SpriteRenderer m_SpriteRenderer;

	void GetSpriteRenderer()
	{
		m_SpriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void SetChangedImage()
	{
		if (m_SpriteRenderer == null)
		{
			GetSpriteRenderer();
		}

		m_SpriteRenderer.sprite = changedSprite;
	}

	public void SetOriginalImage()
	{
		if (m_SpriteRenderer == null)
		{
			GetSpriteRenderer();
		}

		m_SpriteRenderer.sprite = originalSprite;
	}
}
