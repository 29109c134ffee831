/*
 * Fades every child sprite to transparent and then deactivates the object, after a random delay
 * that Init sets up. Awake records each child renderer's starting colour, so Init can restore
 * those colours when the object is reused. Init can also rotate the body 180 degrees about the
 * forward or up axis, each with a one-in-two chance. Update drives the fade each frame once
 * StartDisappear has been invoked.
 */
using System;
using UnityEngine;

public class DisappearObject : MonoBehaviour
{
	public Transform bodyTransform;//회전시킬 오브젝트
	public bool isRandomFlipHorizontally;
	public bool isRandomFlipVertically;
	public bool isDisappear;//사라질 것인가
	public float minDisappearStartTime = 2f;
	public float maxDisappearStartTime = 4f;
	public float disappearTime = 2f;

	protected SpriteRenderer[] SpriteRenderers;
	protected Color[] OriginalColors;
	protected bool IsDisappearing;
	protected float disappearElapsed;
	protected const float MidFadeValue = 0.5f;

	protected void OnDisable()
	{
		CancelInvoke();
	}

	protected virtual void UpdateDisappear()
	{
		if (IsDisappearing)
		{
			// The lerp factor runs from 0 up to at most 1: with disappearTime 2 and 1 second
			// elapsed, colours are halfway to clear. Once elapsed passes disappearTime, the object
			// is deactivated.
			if (disappearElapsed <= disappearTime)
			{
				for (int i = 0; i < SpriteRenderers.Length; i++)
				{
					SpriteRenderers[i].color = Color.Lerp(OriginalColors[i], Color.clear, disappearElapsed / disappearTime);
				}
				disappearElapsed += Time.deltaTime;
			}
			else
			{
				OnDeactive();
			}
		}
	}

	public void OnDeactive()
	{
		gameObject.SetActive(false);
	}

	protected void StartDisappear()
	{
		IsDisappearing = true;
		disappearElapsed = 0f;
	}

	public void Init()
	{
		CancelInvoke();
		IsDisappearing = false;
		for (int i = 0; i < SpriteRenderers.Length; i++)
		{
			SpriteRenderers[i].color = OriginalColors[i];
		}
		if (isRandomFlipHorizontally && UnityEngine.Random.value < 0.5f)
		{
			bodyTransform.Rotate(Vector3.forward * 180f);
		}
		if (isRandomFlipVertically && UnityEngine.Random.value < 0.5f)
		{
			bodyTransform.Rotate(Vector3.up * 180f);
		}
		if (isDisappear)
		{
			Invoke("StartDisappear", UnityEngine.Random.Range(minDisappearStartTime, maxDisappearStartTime));
		}
	}

	protected virtual void Update()
	{
		UpdateDisappear();
	}

	protected virtual void Awake()
	{
		SpriteRenderers = transform.GetComponentsInChildren<SpriteRenderer>();
		OriginalColors = new Color[SpriteRenderers.Length];
		for (int i = 0; i < SpriteRenderers.Length; i++)
		{
			ref Color reference = ref OriginalColors[i];
			reference = SpriteRenderers[i].color;
		}
	}
}
