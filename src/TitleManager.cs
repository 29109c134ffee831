/*
 * Runs the title screen. The start button stays hidden until Init shows it, fades in after 0.1
 * seconds and plays the title clip. Pressing start plays the click once and goes to the main menu,
 * first through the chapter title when the static flag is set.
 */
using UnityEngine;
using System.Collections;

public class TitleManager : SceneSingleton<TitleManager>
{
	public GameObject startButtonObject;

	IEnumerator FadeInWithDelay()
	{
		yield return new WaitForSeconds(0.1f);
		GlobalUi.Instance.sceneLoader.FadeIn(null, 1f);
	}

	public void OnStartButton()
	{
		if(!hasTouchInput)
		{
			SoundManager.Instance.PlayEffect(clickClip);
			hasTouchInput = true;
		}

		if(!showEpisodeTitle)
		{
			GotoTitle();
		}else{
			// The flag is cleared before showing, so the chapter title appears once until
			// something sets it again.
			showEpisodeTitle = false;
			chapterTitle.Init(GotoTitle);
		}
	}

	public ChapterTitle chapterTitle;
	public static bool showEpisodeTitle;

	public AudioClip titleClip, clickClip;

	bool hasTouchInput;

	void Awake()
	{
		startButtonObject.SetActive(false);
		chapterTitle.gameObject.SetActive(false);
	}

	public void Init()
	{
		startButtonObject.SetActive(true);
		StartCoroutine(FadeInWithDelay());

		SoundManager.Instance.PlayEffect(titleClip);
	}

	void GotoTitle()
	{
		GlobalUi.Instance.sceneLoader.GotoMainMenu(SceneLoader.TransitionType.Door);
	}

	IEnumerator GetPermissionLocalNotification()
	{
		// A notification 86400 seconds ahead is scheduled only while the first chapter's entry
		// dialogue is unrecorded, then every notification is cancelled one second later.
		if(!Global.Instance.ContainOldMenuDialogue("EnterChapter"+GameData.Instance.GetFirstChapterId("Normal")))
		{
			NativeManager.Instance.ScheduleLocalNotification(GameData.Instance.texts["GameTitle"]
			   ,GameData.Instance.texts["GameTitle"],86400);
			
			yield return new WaitForSeconds(1f);
			NativeManager.Instance.CancelAllLocalNotifications();
		}
	}

	void ExitGame()
	{
		ApplicationManager.Instance.QuitGame();	
	}

	void CheatExpiredPopup()
	{
		GlobalUi.Instance.globalPopup.ShowSystemPopupPanel("This build is expired. Please download the new version.",
		                                                           true,ExitGame,null);
	}
}
