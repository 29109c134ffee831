/*
 * Checks the global platinum coin count every frame and, on a change, animates the display to the
 * new total. It also shows a popup with the amount gained or lost. The first detected change only
 * sets the baseline, with no popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatinumCoinViewer : MonoBehaviour
{
	public GameObject coinUpObject;
	public Text coinUpText;
	public GameObject minusText;
	NumberUiAnimation numberUiAnimation;
	bool isFirstFrame = false;
	int lastFrameCoin;

	void Awake ()
	{
		numberUiAnimation = GetComponent<NumberUiAnimation> ();
	}

	void Update ()
	{
		if (!Global.Instance.isInitialized) {
			return;
		}
		if ((int)Global.Instance.platinumCoin != lastFrameCoin) {
			if (isFirstFrame) {
				int pusedPlatinumCoin = (int)Global.Instance.platinumCoin - lastFrameCoin;
				if (pusedPlatinumCoin > 0) {
					coinUpText.text = pusedPlatinumCoin.ToString ("#,##0");
					minusText.SetActive (false);
					coinUpObject.SetActive (true);
				} else if (pusedPlatinumCoin < 0) {
					// A loss shows as a positive number with the minus marker turned on.
					coinUpText.text = Mathf.Abs (pusedPlatinumCoin).ToString ("#,##0");
					minusText.SetActive (true);
					coinUpObject.SetActive (true);
				}
			}
			lastFrameCoin = (int)Global.Instance.platinumCoin;
			numberUiAnimation.SetValue (lastFrameCoin);
			isFirstFrame = true;
		}
	}
}
