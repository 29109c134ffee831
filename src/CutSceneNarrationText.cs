/*
 * Relays animation events from a child text object to the CutSceneNarration found among its
 * parents in Awake.
 */
using UnityEngine;

public class CutSceneNarrationText : MonoBehaviour 
{
	CutSceneNarration m_cutSceneNarration;

	void Awake()
	{
		m_cutSceneNarration = GetComponentInParent<CutSceneNarration>();
	}

	public void OnSetText()
	{
		m_cutSceneNarration.SetText();
	}


	public void OnFinishNarration()
	{
		m_cutSceneNarration.FinishNarration();
	}

}
