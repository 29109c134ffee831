/*
 * Keeps one manager alive for the whole app that handles the back key, app pause and resume, and
 * local notifications. The first read of Instance loads a prefab from Resources, makes a copy and
 * keeps it across scene loads. Once Init has run, Escape calls the most recently registered back
 * handler, or else shows an exit dialog or quits. Pausing the app and QuitGame schedule
 * notifications from Global and GameData state (weapon work, daily boxes, fuel, limited packs,
 * game mode). Resuming and Init cancel all pending notifications, so the next schedule starts from
 * an empty set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class ApplicationManager : MonoBehaviour
{
	static ApplicationManager _instance = null;

	/// <summary>
	/// Awake runs during Instantiate, so backEvents already exists when the first Instance returns.
	/// </summary>
	public static ApplicationManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject inst = Resources.Load<GameObject>("Singletons/ApplicationManager");
				_instance = Instantiate<GameObject>(inst).GetComponent<ApplicationManager>();
				DontDestroyOnLoad(_instance.gameObject);
				_instance.gameObject.name = "(self singleton)" + _instance.gameObject.name;
			}
			return _instance;
		}
	}

	/// <summary>
	/// Handlers are kept in registration order, and Escape calls only the last one.
	/// </summary>
	public delegate void OnBackEvent();

	//뒤로가기 이벤트 관리
	List<OnBackEvent> backEvents = null;

	//게임 초기화 상태
	bool _isInitialized = false;
	public bool isInitialized { get { return _isInitialized; } }

	/// <summary>
	/// Caches only a successful space check, so a failed check is tried again on each call.
	/// </summary>
	bool _checkEnoughSpace = false;

	private void Awake()
	{
		backEvents = new List<OnBackEvent>();
	}

	public void Init()
	{
		if (_isInitialized) return;

		_isInitialized = true;

		// 로컬 노티피케이션을 취소한다.
		NativeManager.Instance.CancelAllLocalNotifications();
	}

	void Update()
	{
		// Escape is ignored until Init has run.
		if (!_isInitialized) return;

		// 뒤로 가기. 
		if (Input.GetKeyUp(KeyCode.Escape)) 
		{
			if (ExistBackState())
			{
				// The handler is not removed here, so a handler that closes its screen must call
				// CancelBackKeyEvent itself.
				OnBackEvent backEvent = backEvents[backEvents.Count - 1];
				backEvent();
			}
			else if (GameData.Instance != null && GameData.Instance.isInitialized)
			{
				NativeManager.Instance.ShowDialogPopup(
						GameData.Instance.texts ["Popup_Title_ExitGame"],
						GameData.Instance.texts ["Popup_ExitGameMessage"],
						QuitGame
					);
			}
			else
			{
				QuitGame(); 
			}
		}
	}

	/// <summary>
	/// A pause stops the stage and its joystick, adds the play time so far and schedules
	/// notifications. Resuming restarts the play timer, cancels notifications, checks free space
	/// and starts iCloud on iOS if needed.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			if (SceneSingleton<StageManager>.hasInstance)
			{
				SceneSingleton<StageManager>.Instance.floatingJoystick.Reset();
				SceneSingleton<StageManager>.Instance.OnPauseButtonClick();
			}

			if (Global.HasInstance)
			{
				Global.Instance.IncreaseTotalPlayTime();
			}

			ScheduleLocalNotifications();
		}
		else
		{
			if (Global.HasInstance)
			{
				Global.Instance.ResetPlayTimer();
			}

			NativeManager.Instance.CancelAllLocalNotifications();

			Utils.CheckEnoughSaveSpace(4);

			if (Application.platform == RuntimePlatform.IPhonePlayer && !NativeManager.Instance.iCloudInitialized)
			{
				iCloudManager.Instance.init();
			}
		}
	}

	public bool CheckRemainDeviceSpace()
	{
		if (_checkEnoughSpace) 
		{
			return true;
		}   

		_checkEnoughSpace = Utils.CheckEnoughSaveSpace(4);
		return _checkEnoughSpace;
	}

	/// <summary>
	/// A false result sends Escape to the exit dialog or to quitting. This happens when the list is
	/// empty, and also while the communication panel, a menu animation, the buy-weapon popup or the
	/// loading popup is showing.
	/// </summary>
	bool ExistBackState()
	{
		if (backEvents.Count <= 0)
		{
			return false;
		}

		if (SceneSingleton<MainMenuManager>.hasInstance && SceneSingleton<MainMenuManager>.Instance.communicationPanel.gameObject.activeSelf)
		{
			return false;
		}

		if (SceneSingleton<MainMenuManager>.hasInstance && SceneSingleton<MainMenuManager>.Instance.isUpperLowerMenuAnimation)
		{
			return false;
		}

		if (SceneSingleton<MainMenuPopupManager>.hasInstance && SceneSingleton<MainMenuPopupManager>.Instance.buyWeaponPopupPanel.isActiveAndEnabled)
		{
			return false;
		}

		if (GlobalUi.Instance.globalPopup.loadingPopup.gameObject.activeSelf)
		{
			return false;
		}

		return true;
	}

	void ScheduleLocalNotifications()
	{
		if (!Global.HasInstance)
		{
			return;
		}

		SetLocalNotification_Weapon();

		SetLocalNotification_DailyBox();

		SetLocalNotification_Fuel();

		SetLocalNotification_DiegoPack();

		SetLocalNotification_CobraPack();

		SetLocalNotification_GameMode();
	}

	// 스케쥴 알림
	void SetLocalNotification_Weapon()
	{
		List<int> remainSeconds = new List<int>();
		// Maps each remaining time to true for a first development (nextUpgradeCount 0) or false
		// for an upgrade, and picks the message later.
		Dictionary<int, bool> isDevelop = new Dictionary<int, bool>();

		Dictionary<string, WeaponSaveData>.Enumerator enumerator = Global.Instance.GetWeapons().GetEnumerator();

		while (enumerator.MoveNext())
		{
			var pair = enumerator.Current;

			string weaponKey = pair.Key;

			WeaponSaveData weaponSaveData = pair.Value;

			if (weaponSaveData.state == Global.WeaponState.Developing)
			{
				// 무기를 개발중 상태인 경우 남야하는 시간을 구해온다.
				int remain = (int)Utils.GetRemainTime(weaponSaveData.developStartTime, GameData.Instance.m_dicWeapon[weaponKey].upgradeList[(int)weaponSaveData.nextUpgradeCount].time).TotalSeconds;

				if (remain > 0)
				{
					remainSeconds.Add(remain);

					isDevelop.Add(remain, weaponSaveData.nextUpgradeCount == 0);
				}
			}
		}

		if (remainSeconds.Count == 0)
		{
			return;
		}

		// After sorting, any later time within 60 seconds of an earlier one is dropped. For
		// example, 100, 130 and 200 become 100 and 200, because 130 is only 30 seconds after 100.
		if (remainSeconds.Count > 1)
		{
			remainSeconds.Sort();

			List<int> removeSeconds = new List<int>();

			for (int i = 0; i < remainSeconds.Count - 1; i++)
			{
				for (int k = i + 1; k < remainSeconds.Count; k++)
				{
					if (remainSeconds[k] - remainSeconds[i] < 60)
					{
						removeSeconds.Add(remainSeconds[k]);
					}
				}
			}

			for (int i = 0; i < removeSeconds.Count; i++)
			{
				remainSeconds.Remove(removeSeconds[i]);
			}
		}

		string message = string.Empty;

		for (int m = 0; m < remainSeconds.Count; m++)
		{
			if (isDevelop[remainSeconds[m]])
			{
				message = GameData.Instance.texts["LocalNotification_Weapon_Develop"];
			}
			else
			{
				message = GameData.Instance.texts["LocalNotification_Weapon_Upgrade"];
			}

			NativeManager.Instance.ScheduleLocalNotification(GameData.Instance.texts["GameTitle"], message, remainSeconds[m]);
		}
	}

	// 스케쥴 알림
	void SetLocalNotification_DailyBox()
	{
		if (!Global.Instance.ContainMenuDialogue("ClearStageRifleSoldiers"))
		{
			return;
		}

		// numHour and messages are read by the same index; the last two hour marks share one
		// message key.
		int[] numHour = { 12, 24, 48, 96, 144, 360, 720 };

		string[] messages = 	{ "LocalNotification_DailyBox_FullAfter12", 
								"LocalNotification_DailyBox_FullAfter24", 
								"LocalNotification_DailyBox_FullAfter48",
					    		"LocalNotification_DailyBox_FullAfter96",
								"LocalNotification_DailyBox_FullAfter144",
								"LocalNotification_DailyBox_FullAfter360",
								"LocalNotification_DailyBox_FullAfter360"   
							};

		int dailyBoxCount = (int)Global.Instance.dailyBoxCount;

		TimeSpan elapsedTIme = Utils.GetElapsedTime(Global.Instance.dailyBoxChargeTime);

		int chargeTime = GameData.Instance.m_etcInfo.dailyBoxChargeTime;

		// Seconds until the next box is charged. For example, with chargeTime 3600 and 5000
		// seconds elapsed, 5000 % 3600 = 1400, so remainTime is 2200.
		int remainTime = chargeTime - (int)(elapsedTIme.TotalSeconds % chargeTime);

		// With fewer than one box, notifications are sent one charge apart until a box is ready.
		// The reminders are then counted from the moment the last needed box arrives, so with a
		// count of 0 they fall at remainTime plus each hour mark.
		if (dailyBoxCount < 1)
		{
			// 데일리 박스 수령 하기 직전 알림 초
			for (int i = 0; i < 1 - dailyBoxCount; i++)
			{
				NativeManager.Instance.ScheduleLocalNotification(GameData.Instance.texts["GameTitle"], GameData.Instance.texts["LocalNotification_DailyBox_Complete"], remainTime + i * chargeTime);
			}

			for (int i = 0; i < numHour.Length; i++)
			{
				int notifyTime = remainTime + ((1 - dailyBoxCount) - 1) * chargeTime + numHour[i] * 3600;

				NativeManager.Instance.ScheduleLocalNotification(GameData.Instance.texts["GameTitle"], GameData.Instance.texts[messages[i]], notifyTime);
			}
		}
		else
		{
			// A box is already available, so the reminders are counted from now.
			for (int i = 0; i < numHour.Length; i++)
			{
				int notifyTime = numHour[i] * 3600;

				NativeManager.Instance.ScheduleLocalNotification(GameData.Instance.texts["GameTitle"], GameData.Instance.texts[messages[i]], notifyTime);
			}
		}
	}

	// 연료 차오를 때 알림
	void SetLocalNotification_Fuel()
	{
		int fuel = (int)Global.Instance.GetFuel();

		// Schedules only when fuel is at or below the set threshold and below the level's maximum.
		if (fuel <= GameData.Instance.m_etcInfo.enableFuelNotificationCount)
		{
			int levelMaxFuel = GameData.Instance.m_dicLevel[(int)Global.Instance.level].maxFuel;

			if (fuel > levelMaxFuel - 1)
			{
				return;
			}

			TimeSpan elapsedTIme = Utils.GetElapsedTime(Global.Instance.fuelChargeTime);

			int chargeTime = GameData.Instance.m_etcInfo.fuelChargeTime;

			int remainTime = chargeTime - (int)(elapsedTIme.TotalSeconds % chargeTime);

			// The time until full is the time to the next unit plus one full charge for each
			// further missing unit. For example, with max 10, fuel 7, charge 300 and remainTime
			// 120, the result is 120 + 300 × 2 = 720.
			int notifyTime = remainTime + chargeTime * (levelMaxFuel - fuel - 1);

			NativeManager.Instance.ScheduleLocalNotification(GameData.Instance.texts["GameTitle"], GameData.Instance.texts["LocalNotification_Fuel"], notifyTime);
		}
	}

	void SetLocalNotification_DiegoPack()
	{		
		if(!Global.Instance.CanShowDiegoPack())
		{
			return;
		}		

		int[] hours = {3, 24};

		string[] messages = {"LocalNotification_RookiePack_Left3",
							 "LocalNotification_RookiePack_Left24",
							};

		// Reminders fire 3 and 24 hours before the pack period ends, and a reminder already past
		// is skipped. For example, with 36000 seconds left, the 3-hour reminder lands at 25200 and
		// the 24-hour one is negative and skipped.
		int rookiePackRemainSec = (int)Utils.GetRemainTime(	Global.Instance.diegoPackStartTime,
															GameData.Instance.m_etcInfo.diegoPackPeriod).TotalSeconds;
		
		for(int i = 0; i < hours.Length; i++)
		{
			int notifyTime = rookiePackRemainSec - hours[i] * 3600;

			if(notifyTime <= 0)
			{
				continue;
			}			    
		    
			NativeManager.Instance.ScheduleLocalNotification(GameData.Instance.texts["GameTitle"], GameData.Instance.texts[messages[i]], notifyTime);
		}	
	}	

	void SetLocalNotification_CobraPack()
	{		
		// Same scheme as the Diego pack, using the Cobra pack's start time and period.
		if(!Global.Instance.CanShowCobraPack())
		{
			return;
		}		

		int[] hours = {3, 24};

		string[] messages = {"LocalNotification_RookiePack_Left3",
							 "LocalNotification_RookiePack_Left24",
							};

		int rookiePackRemainSec = (int)Utils.GetRemainTime(	Global.Instance.cobraPackStartTime,
															GameData.Instance.m_etcInfo.cobraPackPeriod).TotalSeconds;
		
		for(int i = 0; i < hours.Length; i++)
		{
			int notifyTime = rookiePackRemainSec - hours[i] * 3600;

			if(notifyTime <= 0)
			{
				continue;
			}			    
		    
			NativeManager.Instance.ScheduleLocalNotification(GameData.Instance.texts["GameTitle"], GameData.Instance.texts[messages[i]], notifyTime);
		}		
	}	

	void SetLocalNotification_GameMode()
	{
		if (Global.Instance.ContainOldMenuDialogue("FirstEnterGameMode"))
		{
			// The delay comes from Utils.RemainTimeNext with Saturday and 11.
			NativeManager.Instance.ScheduleLocalNotification(GameData.Instance.texts["GameTitle"], GameData.Instance.texts["LocalNotification_SpecialEvent"], Utils.RemainTimeNext(System.DayOfWeek.Saturday, 11));
		}
	}

	/// <summary>
	/// Used both when Escape has nothing to handle it and as the exit dialog's confirm callback, so
	/// notifications are scheduled before the app exits.
	/// </summary>
	public void QuitGame()
	{
		ScheduleLocalNotifications();

		Application.Quit();
	} 

	public void SetBackKeyEvent(OnBackEvent backEvent)
	{
		// Duplicates are ignored, so a handler appears at most once and one cancel removes it.
		if (!backEvents.Contains(backEvent))
		{
			backEvents.Add(backEvent);
		}
	}

	public void CancelBackKeyEvent(OnBackEvent backEvent)
	{
		if (backEvents.Contains(backEvent))
		{
			backEvents.Remove(backEvent);
		}
	}

	public void ClearBackKeyEvent()
	{
		backEvents.Clear();
	}
}
