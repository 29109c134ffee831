using System;
using System.Collections;
using UnityEngine;
using AAAAAAAAAAAAAAAAAAAi;

/// <summary>
/// Self-loading singleton over the platform services: game-service sign-in, achievements,
/// leaderboards, cloud save, local notifications, native dialogs and the app licence check.
/// </summary>
public class NativeManager : MonoBehaviour
{
	static NativeManager _instance = null;

	public static bool hasIntance { get { return _instance != null; } }

	public static NativeManager Instance
	{
		get
		{
			if (_instance == null)
			{
				// Loaded on first use from the prefab, so the scene needs no NativeManager of its
				// own. DontDestroyOnLoad keeps that one copy alive across scene loads.
				GameObject inst = Resources.Load<GameObject>(MetaData.NativeManagerPrefab);
				_instance = Instantiate<GameObject>(inst).GetComponent<NativeManager>();
				DontDestroyOnLoad(_instance.gameObject);
				_instance.gameObject.name = "(self singleton)" + _instance.gameObject.name;
			}
			return _instance;
		}
	}

	public static event Action ActionGameServiceConnected;
	public static event Action ActionGameServiceDisconnected;
	public static event Action<RankingInfo> ActionRankingListLoaded;

	public bool iCloudInitialized;

	bool _isInitialized = false;
	bool _isGameServiceConnected = false;
	Action _afterGameServiceConnected;

	void OnDestroy()
	{
		// Clears the reference only when the live instance is destroyed. A stray second copy being
		// destroyed leaves the singleton in place.
		if (_instance == this) _instance = null;
	}

	public void Init()
	{
		// Repeat calls do nothing.
		if (_isInitialized) return;
		_isInitialized = true;
	}

	/// <summary>
	/// Logs each failed device check; the game goes on either way.
	/// </summary>
	public void VerifyAndroidSecurity()
	{
		if (Application.platform != RuntimePlatform.Android) return;

		string signature;
		// Each check only logs a warning, and none of them stops play.
		if (!AndroidSecurity.IsAppSignatureValid(out signature)) Debug.LogWarning("Android security: app signature not valid");
		if (AndroidSecurity.IsDebuggable()) Debug.LogWarning("Android security: app is debuggable");
		if (!AndroidSecurity.VerifyGooglePlayInstaller()) Debug.LogWarning("Android security: not installed from Google Play");
	}

	/// <summary>
	/// Stores the licence answer in Global.appLicensingState and calls back only when licensed.
	/// </summary>
	public void CheckAppLicense(Action onLicensed)
	{
		PlatformServices.CheckLicense((status, error) =>
		{
			// The answer is stored and saved before branching, so a refused licence is kept too.
			Global.Instance.appLicensingState = (int)status;
			Global.Instance.SaveResources();
			if (status == AN_LicenseStatusCode.LICENSED)
			{
				onLicensed();
			}
			else
			{
				Debug.LogError("App licence refused: " + status + " " + error);
			}
		});
	}

	#region Game service

	public void StartLoginGameService()
	{
		ConnectGameService(null);
	}

	public void ConnectGameService(Action callback)
	{
		PlatformServices.SignIn(connected =>
		{
			_isGameServiceConnected = connected;
			if (connected)
			{
				if (ActionGameServiceConnected != null) ActionGameServiceConnected();
				// The pending action is cleared before it runs. It then runs once, and an action
				// it queues in turn is not wiped.
				if (_afterGameServiceConnected != null)
				{
					Action after = _afterGameServiceConnected;
					_afterGameServiceConnected = null;
					after();
				}
			}
			else if (ActionGameServiceDisconnected != null)
			{
				ActionGameServiceDisconnected();
			}
			// The callback runs whether or not sign-in succeeded.
			if (callback != null) callback();
		});
	}

	public void DisconnectGameService(Action callback)
	{
		// The disconnected event fires even when no connection existed.
		_isGameServiceConnected = false;
		if (ActionGameServiceDisconnected != null) ActionGameServiceDisconnected();
		if (callback != null) callback();
	}

	public bool IsGameServiceConnected()
	{
		return _isGameServiceConnected;
	}

	/// <summary>
	/// Runs the action at once when connected, otherwise after the next successful sign-in.
	/// </summary>
	public void CallAfterGameServiceConnected(Action action)
	{
		// Only one action waits for sign-in, so a second call before connecting replaces the
		// first.
		if (_isGameServiceConnected) action();
		else _afterGameServiceConnected = action;
	}

	public void UnlockAchievement(string achievementId)
	{
		// Ignored without a connection; nothing is queued for later.
		if (!_isGameServiceConnected) return;
		Debug.Log("Unlock achievement " + achievementId);
	}

	public void ShowAchievementsUI()
	{
		// Without a connection this starts sign-in instead of showing anything.
		if (!_isGameServiceConnected) StartLoginGameService();
	}

	public void SubmitScore(string leaderboardId, int score)
	{
		if (!_isGameServiceConnected) return;
		Debug.Log("Submit score " + leaderboardId + " " + score);
	}

	/// <summary>
	/// Answers through ActionRankingListLoaded on the next frame, as a leaderboard request does,
	/// because callers listen only after asking; without a connection the answer is a failure.
	/// </summary>
	public void LoadTopScores(string leaderboardId, int count)
	{
		StartCoroutine(AnswerTopScores());
	}

	IEnumerator AnswerTopScores()
	{
		// Waits one frame so that a listener added right after the request still gets the answer.
		yield return null;
		RankingInfo info = new RankingInfo();
		info.isSucceed = false;
		if (ActionRankingListLoaded != null) ActionRankingListLoaded(info);
	}

	public void ShowLeaderboardUI(string leaderboardId)
	{
		if (!_isGameServiceConnected) StartLoginGameService();
	}

	#endregion

	#region Cloud save

	public void SaveDataToCloud_Auto()
	{
		// Runs only when auto cloud save is on and the game service is connected.
		if (!Global.Instance.isAutoCloudSave || !_isGameServiceConnected) return;
		SaveDataToCloud_Manual();
	}

	public void SaveDataToCloud_Manual()
	{
		if (!_isGameServiceConnected)
		{
			StartLoginGameService();
			return;
		}
	}

	public void LoadDataFromCloud_InMenu()
	{
		if (!_isGameServiceConnected)
		{
			StartLoginGameService();
			return;
		}
	}

	public bool IsUserIdSameDeviceId()
	{
		return false;
	}

	#endregion

	#region Local notification

	public void ScheduleLocalNotification(string title, string message, int secondsFromNow)
	{
		PlatformServices.ScheduleNotification(title, message, secondsFromNow);
	}

	public void CancelAllLocalNotifications()
	{
		PlatformServices.CancelAllNotifications();
	}

	#endregion

	public void ShowDialogPopup(string title, string message, Action onYes, Action onNo = null)
	{
		MNAndroidDialog dialog = MNAndroidDialog.Create(title, message);
		dialog.OnComplete += result =>
		{
			// Any result other than YES, including a dismissed dialog, goes to onNo.
			if (result == MNDialogResult.YES) { if (onYes != null) onYes(); }
			else if (onNo != null) onNo();
		};
	}

	public void OpenRatingPage()
	{
		// The market scheme opens the Google Play listing for this app's own identifier.
		Application.OpenURL("market://details?id=" + Application.identifier);
	}

	public static bool ExistNotch()
	{
		// A safe area smaller than the screen on either axis counts as a notch.
		return Screen.safeArea.height < Screen.height || Screen.safeArea.width < Screen.width;
	}

	public static bool ExceedMaxHeightAspectRatio()
	{
		// True for screens narrower per unit of height than the camera default, e.g. 1080x2340
		// gives about 0.46 against 1080x1920's 0.5625.
		return (float)Screen.width / Screen.height < MetaData.CameraDefaultWidthPerHeightSize;
	}
}
