/*
 * Shows a secondary-weapon gauge as a column of bullet icons, one per maxGage unit, behind the
 * same interface as the bar gauge. Init reuses the existing icons while their count still matches
 * maxGage and rebuilds them otherwise; SetGageBar lights the last gage icons in the grid and greys
 * the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class SecondaryWeaponSlotPanel : MonoBehaviour, ISecondaryWeaponGagePanel {
	public GameObject bulletIconObject;

	public RectTransform backRectTransform;
	public GridLayoutGroup gridGroup;

	private SecondaryWeaponBulletIcon[] iconArray;

	private const int ICON_DELTA_Y = 36;

	private int m_maxGage = 10;
	/// <summary>
	/// Stored values are truncated toward zero, so 2.7 becomes 2.
	/// </summary>
	public float maxGage { get { return m_maxGage; } set { m_maxGage = (int)value; } }
	private int m_gage = 10;
	public float gage { get { return m_gage; } set { m_gage = (int)value; } }

	public void Show(bool show) {
		GetComponent<CanvasGroup>().alpha = show ? 1f : 0.5f;
	}

	public void Init() {
		m_gage = m_maxGage;

		if(iconArray != null) {
			// A changed maxGage destroys every old icon so the block below rebuilds the full set.
			if(m_maxGage != iconArray.Length) {
				for(int i = 0; i < iconArray.Length; i++) {
					Destroy(iconArray[i].gameObject);
				}
				iconArray = null;
			}
		}

		if(iconArray == null) {
			var rectTransformSizeDelta = backRectTransform.sizeDelta;
			// The background height grows with the icon count: with 20-unit cells and 4-unit
			// spacing, 3 icons give 36 + 24*3 = 108.
			rectTransformSizeDelta.y = ICON_DELTA_Y + (gridGroup.cellSize.y + gridGroup.spacing.y) * m_maxGage;
			backRectTransform.sizeDelta = rectTransformSizeDelta;
			
			iconArray = new SecondaryWeaponBulletIcon[m_maxGage];
			for(int i = 0; i < m_maxGage; i++) {
				iconArray[i] = MakeIcon();
				iconArray[i].Init();
			}
		}
		else {
			for(int i = 0; i < m_maxGage; i++) {
				iconArray[i].Init();
			}
		}

		gameObject.SetActive(true);
	}

	private SecondaryWeaponBulletIcon MakeIcon() {
		var gameObject = (GameObject)Instantiate(bulletIconObject);
		gameObject.transform.SetParent(gridGroup.transform, false);

		var icon = gameObject.GetComponent<SecondaryWeaponBulletIcon>();
		
		return icon;
	}

	public void SetGageBar() {
		for(int i = 0; i < m_maxGage; i++) {
			// Icon i is lit when i >= maxGage - gage, so with maxGage 5 and gage 2 only icons 3
			// and 4 are lit.
			iconArray[i].SetEnabled((m_maxGage - i) <= gage);
		}
	}
}
