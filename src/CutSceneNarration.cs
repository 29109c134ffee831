/*
 * Steps through an array of narration text ids: animator triggers start each line, animation
 * events call SetText and FinishNarration, and a tap on OnNextButton shows the next id or, after
 * the last, asks CutSceneManager for the next cut scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutSceneNarration : MonoBehaviour
{
	#region public
	public Text narrationText;
	public GameObject indicator;
	public Animator textAnimator;

	public bool isAcceptTouch { get; set; }
	#endregion

	#region private
	string[] m_narrationArray;
	int m_narrationIndex = 0;
	#endregion

	#region init
	public void Init(string[] narrationArray)
	{
		m_narrationArray = narrationArray;
		indicator.SetActive(false);
		isAcceptTouch = false;
		narrationText.text = string.Empty;
		m_narrationIndex = 0;

		// With no ids, input is enabled at once, so the first tap goes straight to the next cut
		// scene.
		if (m_narrationArray.Length == 0)
		{
			FinishNarration();
		}
		else
		{
			FirstNarration();
		}
	}

	void FirstNarration()
	{
		textAnimator.SetTrigger(MetaData.k_AnimationTrigger_1);
	}

	void StartNarration()
	{
		textAnimator.SetTrigger(MetaData.k_AnimationTrigger_2);
	}

	// called by animation event
	public void SetText()
	{
		string textId = m_narrationArray[m_narrationIndex];
		narrationText.text = GameData.Instance.texts[textId];
	}

	// called by animation event
	public void FinishNarration()
	{
		indicator.SetActive(true);
		isAcceptTouch = true;
	}

	// called by event trigger
	public void OnNextButton()
	{
		if (isAcceptTouch)
		{
			// Input is closed before advancing, so repeated taps cannot skip lines before
			// FinishNarration opens it again.
			isAcceptTouch = false;
			indicator.SetActive(false);

			++m_narrationIndex;
			if (m_narrationIndex >= m_narrationArray.Length)
			{
				SceneSingleton<CutSceneManager>.Instance.GoNextCutScene();
			}
			else
			{
				StartNarration();
			}
		}
	}
	#endregion
}
