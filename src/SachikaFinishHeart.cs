/*
 * Shows or hides its game object and keeps a callback supplied by StartHeart or Show, which
 * OnFullHeart or InvokeFullHeart then calls, so one of those must run first.
 */
using UnityEngine;

public class SachikaFinishHeart : MonoBehaviour 
{
	public delegate void OnFullHeartCallback();
	private OnFullHeartCallback m_OnFullHeartCallback;

	public void OnFullHeart()
	{
		m_OnFullHeartCallback();
	}

	public void Init()
	{
		gameObject.SetActive(false);
	}

	public void StartHeart(OnFullHeartCallback fullHeartCallback)
	{
		gameObject.SetActive(true);
		m_OnFullHeartCallback = fullHeartCallback;
	}

	public void OnDeactive()
	{
		gameObject.SetActive(false);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Show(OnFullHeartCallback fullHeartCallback)
	{
		gameObject.SetActive(true);
		m_OnFullHeartCallback = fullHeartCallback;
	}

	public void InvokeFullHeart()
	{
		m_OnFullHeartCallback();
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
