/*
 * Runs the staff-roll sequence. Init, called once loading is done, resets sound, the roll
 * controller and the player, turns on the fade-in, plays the elevator sound and starts a coroutine
 * that shows the elevator and, four seconds later, starts the page animation. Skip and OnFinish
 * both turn on the fade-out, hide the elevator, stop the music over half a second and go to the
 * title 0.4 seconds later. ShowTitle and DisplayTitle wait a second, stop the music over three
 * seconds, hide the skip button and go to the title after 1.5 more seconds.
 */
using UnityEngine;
using System.Collections;

public class StaffRollManager : SceneSingleton<StaffRollManager> {

	public StaffRollController staffRollController;
	public GameObject staffRollStartFadeIn;
	public GameObject staffRollFinishFadeOut;
	public GameObject skipButton;
	public GameObject playerObject;
	public GameResultElevatorController elevatorController;

	public AudioClip elevatorDownClip;

	Player playerController;

	private void GotoTitle() {
		GlobalUi.Instance.sceneLoader.GotoTitle();
	}
	/// <summary>
	/// Performs the same steps as Init, in the same order.
	/// </summary>
	public void StartStaffRoll() {
		SoundManager.Instance.Init();

		staffRollController.Init();
		staffRollStartFadeIn.SetActive(true);

		playerController.Init();
		playerController.transform.position = playerController.transform.parent.transform.position;
		playerController.LookDown();

		SoundManager.Instance.PlaySteadyEffect(elevatorDownClip);

		StartCoroutine(DisplayStaffRoll());
        UnityAnalytics.Instance.CustomEvent("StaffRoll");
	}

	public void Init() {
		SoundManager.Instance.Init();

		staffRollController.Init();
		staffRollStartFadeIn.SetActive(true);

		playerController.Init();
		playerController.transform.position = playerController.transform.parent.transform.position;
		playerController.LookDown();

		SoundManager.Instance.PlaySteadyEffect(elevatorDownClip);

		StartCoroutine(DisplayStaffRoll());
        UnityAnalytics.Instance.CustomEvent("StaffRoll");
    }

	public IEnumerator ShowTitle() {
		yield return new WaitForSeconds(1f);

		elevatorController.Disappear();
		SoundManager.Instance.StopMusic(3.0f);

		skipButton.SetActive(false);

		yield return new WaitForSeconds(1.5f);
		GotoTitle();
	}

	public IEnumerator DisplayTitle() {
		yield return new WaitForSeconds(1.0f);
		elevatorController.Disappear();
		SoundManager.Instance.StopMusic(3.0f);

		skipButton.SetActive(false);

		yield return new WaitForSeconds(1.5f);
		GotoTitle();
	}

	IEnumerator DisplaySkipStaffRoll() {
		staffRollFinishFadeOut.SetActive(true);

		elevatorController.Disappear();
		SoundManager.Instance.StopMusic(0.5f);

		yield return new WaitForSeconds(0.4f);
		GotoTitle();
	}

    /// <summary>
    /// Caches the Player component that Init and StartStaffRoll use, then places the player at its
    /// parent's position.
    /// </summary>
    void Awake() {
        playerController = playerObject.GetComponent<Player>();
        playerController.transform.position = playerController.transform.parent.transform.position;
    }

    public void OnFinish() {
        StartCoroutine(DisplaySkipStaffRoll());
    }

	IEnumerator DisplayStaffRoll() {
		// 暗転が明けたら
		// エレベーター下る
		// 2つ分上にスライド
		// スクロール開始
		elevatorController.Appear();
		yield return new WaitForSeconds(4.0f);

		staffRollController.StartPageAnimation();
	}

	public void Skip() {
		StartCoroutine(DisplaySkipStaffRoll());
	}
}
