/*
 * Sets the alpha of the attached SpriteRenderer and keeps its colour; Init makes it fully
 * transparent once Awake has run.
 */
using UnityEngine;

public class ColorController : MonoBehaviour
{
	private SpriteRenderer spriteRenderer;

	private void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void SetAlpha(float value)
	{
		Color color = spriteRenderer.color;
		spriteRenderer.color = new Color(color.r, color.g, color.b, value);
	}

	public void Init()
	{
		SetAlpha(0f);
	}
}
