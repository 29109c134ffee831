/*
 * Relays UI button and joystick events to the BonusStageManager given in Init.
 */
using UnityEngine;

public class BonusStageController : MonoBehaviour {

	private BonusStageManager m_BonusStageManager;

	public void Init(BonusStageManager bonusStageManager) {
		m_BonusStageManager = bonusStageManager;
	}

	public void OnButtonClick (int buttonIndex)
	{
		// Only clicks are guarded against a missing manager; the other relays need Init to have
		// run first or they fail on null.
		if (m_BonusStageManager == null) {
			return;
		}

		m_BonusStageManager.OnButtonClick (buttonIndex);
	}

	public void OnButtonPointerUp (int buttonIndex)
	{
		m_BonusStageManager.OnButtonPointerUp (buttonIndex);
	}

	public void OnButtonPointerDown (int buttonIndex)
	{
		m_BonusStageManager.OnButtonPointerDown (buttonIndex);
	}

	public void OnJoyStickMove (Vector2 moveDistance)
	{
		m_BonusStageManager.OnJoyStickMove (moveDistance);
	}

	public void OnStopJoyStick()
	{
		m_BonusStageManager.OnStopJoyStick ();
	}

}
