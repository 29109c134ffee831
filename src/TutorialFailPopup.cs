/*
 * Shows the tutorial failure popup with a message picked from the current stage's fail messages,
 * then reveals its contents after a timed die effect and fail sound.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialFailPopup : MonoBehaviour
{
	public Text yuiComunicateText;

	public AudioClip stageFailClip;

	public GameObject canvasGroup;

	public void StartPopup()
	{
		bool isSuicide = SceneSingleton<StageManager>.Instance.playerObject.GetComponent<Player>().IsSuicide();
		string[] array = GameData.Instance.m_dicStage[Global.Instance.stageId].failMessage;
		// Index 0 is used only for suicide deaths. Otherwise an index from 1 to Length-1 is
		// picked, because the int Random.Range excludes its upper bound. The array therefore needs
		// at least two entries for the non-suicide case.
		string text = array[isSuicide ? 0 : Random.Range(1, array.Length)];
		yuiComunicateText.text = GameData.Instance.texts[text];
		gameObject.SetActive(true);
		// The canvas group stays hidden until ShowPopupAnimation turns it on 1.7 seconds later (1
		// s before the die effect, then 0.7 s more).
		canvasGroup.SetActive(false);
		StartCoroutine(ShowPopupAnimation());
	}

	private IEnumerator ShowPopupAnimation()
	{
		yield return new WaitForSeconds(1f);
		SceneSingleton<CameraManager>.Instance.SetDieEffectActive();
		yield return new WaitForSeconds(0.7f);
		SoundManager.Instance.PlaySteadyEffect(stageFailClip);
		SoundManager.Instance.SetLowPassFilter(true);
		canvasGroup.SetActive(true);
	}

	public void OnRetry()
	{
		SceneSingleton<StageManager>.Instance.OnRetryTutorial();
	}

	public void OnDeactive()
	{
		gameObject.SetActive(false);
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public void Retry()
	{
		SceneSingleton<StageManager>.Instance.OnRetryTutorial();
	}
}
