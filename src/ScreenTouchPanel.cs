/*
 * A full-screen touch catcher: StartScreenTouch shows it and stores one callback, each touch runs
 * that callback and plays a sound, and EndScreenTouch hides it and drops the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ScreenTouchPanel : MonoBehaviour {
	public AudioClip touchClip;
	public Image focusLineImage;

	private Action m_touchEvent;
	
	public void OnTouchScreen() {
		// Touches before any start or after EndScreenTouch do nothing and play no sound.
		if(m_touchEvent != null) {
			m_touchEvent();
			SoundManager.Instance.PlayEffect(touchClip);
		}
	}

	public void EndScreenTouch() {
		gameObject.SetActive(false);
		m_touchEvent = null;
	}

	public void StartScreenTouch(Action touchEvent, bool showFocusLine) {
		gameObject.SetActive(true);
		m_touchEvent = touchEvent;
		focusLineImage.color = showFocusLine ? Color.white : new Color(1f, 1f, 1f, 0f);
	}
}
