/*
 * Shows total gold through NumberUiAnimation and flashes the size of each later change, with a
 * minus sign for losses. goldValue caches the last value shown. activeDelta stays false until the
 * first sync, so the starting balance is not shown as a gain.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (NumberUiAnimation))]
public class GoldViewer : MonoBehaviour
{	
	public GameObject goldUpObject;
	public Text goldUpText;
	public GameObject minusText;


	NumberUiAnimation numberUiAnimation;
	bool activeDelta = false;
	int goldValue;

	void Awake()
	{
		numberUiAnimation = GetComponent<NumberUiAnimation> ();
	}

	void Update ()
	{
		if (Global.Instance.isInitialized == false)
			return;

		if ((int)Global.Instance.totalGold == goldValue)
			return;

		// Cached 1,000 and total 1,250 shows "250" with no minus; total 750 shows "250" with the
		// minus.
		int deltaValue = (int)Global.Instance.totalGold - goldValue;
		
		if (activeDelta == true)
		{
			if (deltaValue > 0)
			{
				goldUpText.text = deltaValue.ToString("#,##0");
				minusText.SetActive(false);
				goldUpObject.SetActive(true);
			}
			else if (deltaValue < 0)
			{
				goldUpText.text = Mathf.Abs(deltaValue).ToString("#,##0");
				minusText.SetActive(true);
				goldUpObject.SetActive(true);
			}
		}

		goldValue = (int)Global.Instance.totalGold;
		numberUiAnimation.SetValue(goldValue);
		activeDelta = true;
	}

}
