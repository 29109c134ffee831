/*
 * Shows a secondary-weapon gauge as a bar whose vertical scale is gage over maxGage; callers set
 * gage and then call SetGageBar to redraw, and Init refills the gauge.
 */
using UnityEngine;

public class SecondaryWeaponGagePanel : MonoBehaviour, ISecondaryWeaponGagePanel {
	public RectTransform gageRectTransform;
	public RectTransform gageBackLightRectTransform;

	private float m_maxGage = 10f;
	public float maxGage { get { return m_maxGage; } set { m_maxGage = value; } }
	private float m_gage = 10f;
	public float gage { get { return m_gage; } set { 
			m_gage = value;
			// Clamped at zero so the bar scale never goes negative; values above maxGage are kept
			// and scale past full.
			if(m_gage < 0f)	m_gage = 0f;
		} 
	}

	public void Init() {
		m_gage = m_maxGage;
		gameObject.SetActive(true);
	}

	public void SetGageBar() {
		var localScale = gageRectTransform.localScale;
		localScale.y = m_gage / m_maxGage;
		gageRectTransform.localScale = localScale;
		gageBackLightRectTransform.localScale = localScale;
	}

	public void Show(bool show) {
		GetComponent<CanvasGroup>().alpha = show ? 1f : 0.5f;
	}
}
