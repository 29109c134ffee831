/*
 * Plays scripted dialogue sequences on a main-menu communication panel, using an Animator for
 * opening and closing and a text-balloon controller for the lines. Each Start* entry point loads
 * the entries for a start point, resets the panel and fires the Open trigger. OnFinishOpen then
 * shows the first entry, and each screen touch advances through ShowNextDialog. An entry can also
 * wait on a tutorial button, play the coupon animation or show a popup. When the entries run out,
 * FinishedDialogue records menu and mandatory-radio dialogues in Global and closes the panel. For
 * menu dialogues, OnFinishClose then starts the next pending dialogue or fires the stored
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;
using Scene.MainMenu.Communication;
using UnityEngine.UI;

public class MenuCommunicationPanel : MonoBehaviour 
{
	/// <summary>
	/// ShowNextDialog reopens the panel when an ordinary line arrives while the state is anything
	/// but Open, which includes Tutorial.
	/// </summary>
	public enum BackState
	{
		Open,
		Close,
		Tutorial,
	}

	/// <summary>
	/// Chooses which GameData table is read and what FinishedDialogue records; only Menu chains
	/// into further pending dialogues after closing.
	/// </summary>
	public enum DialogueType
	{
		Menu,
		Radio,
		MandatoryRadio,
	}

	public delegate void OnCallbackEvent();

	[Header ("Audio Clips")]
	public AudioClip indicatorClip;
	public AudioClip openClip;
	public AudioClip closeClip;
	public AudioClip noiseClip;
	public AudioClip skipClip;
	public AudioClip[] receiveShortSpeakClip;
	public AudioClip receiveLongSpeakClip;
	public AudioClip hackingReceiveShortSpeakClip;
	public AudioClip hackingReceiveLongSpeakClip;
	public AudioClip[] sendSpeakClip;

	public SachikaCouponAnimation sachikaCouponAnimation;
	public RadioButtonNewMark radioButtonNewmark;
	public Transform tutorialButtonParent;
	public MenuTutorialButton[] tutorialButtonArray;
	public WeaponPanel secondaryWeaponPanel;
	public WeaponInfoPanel waponInfoPanel;

	public GameObject buttonIndicator;

	[Space (15)]
	public Button screenButton;
	public GameObject indicatorObject;
	public GameObject soundWaveObject;

	public CommunicationTextBalloonController communicationController;
	public GameObject skipButtonObject;
	
	private BackState mState;
	private DialogueType mDialogueType;
	/// <summary>
	/// While true, screen touches do not advance because a tutorial button is waiting; the next
	/// ShowNextDialog call clears it.
	/// </summary>
	private bool mIsDisableRunDialogue;
	private bool mIsSkipDialogue;
	private string mStartPoint;
	/// <summary>
	/// Blocks touches and makes OnFinishClose return early, so the panel stays active while the
	/// coupon animation runs.
	/// </summary>
	private bool mIsPlayingCouponAnimation;
	
	private Animator mAnimator;
	private SoundWave soundWave;
	private MenuDialogueInfo[] mTargetDialogues;
	/// <summary>
	/// Index of the next entry to show, not the one on screen, because ShowNextDialog increments it
	/// before handling the entry.
	/// </summary>
	private int mCurrentDialogIndex;
	/// <summary>
	/// Kept across chained menu dialogues and cleared right after it is invoked once.
	/// </summary>
	private OnCallbackEvent mFinishedDialogueCallback;
	private bool m_IsHacked;
	private float m_ScreenButtonDelayTime;
	private CanvasGroup m_SkipButtonCanvasGroup;
	
	/// <summary>
	/// Text time is 3 * length / 40 clamped to [0.05, 3]; for example 20 characters give 1.5, 100
	/// give 7.5 clamped to 3, and an empty message gives 0 raised to 0.05.
	/// </summary>
	private const float MIN_FONT_SHOW_TIME = 0.05f;
	private const float MAX_FONT_SHOW_TIME = 3f;
	private const int FONT_COUNT_STANDARD = 40;
	private const float FAST_PLAY_COMMUNICATION_STANDARD_TIME = 3f;
	private const float SCREEN_TOUCH_DELAY_TIME = 0.1f;
	
	public bool isSkipCommunication { get; private set; }

	/// <summary>
	/// Runs on every start to reactivate the object, close the state and show the skip button at
	/// full alpha; the component lookups and controller Init run only once, while mAnimator is
	/// still null.
	/// </summary>
	private void Init()
	{
		gameObject.SetActive(true);
		mState = BackState.Close;

		m_SkipButtonCanvasGroup = skipButtonObject.GetComponent<CanvasGroup>();
		m_SkipButtonCanvasGroup.alpha = 1f;

		SetSkipButtonActive( );

		if(mAnimator != null) 
			return;
		
		mAnimator = GetComponent<Animator>();
		soundWave = soundWaveObject.GetComponent<SoundWave>();
		
		communicationController.Init();
	}

	/// <summary>
	/// A non-null callback replaces the stored one and a null argument keeps it; if no pending
	/// dialogue qualifies, the callback fires at once and is cleared.
	/// </summary>
	public void StartMenuDialogues(OnCallbackEvent callbackFunciton = null)
	{
		if(callbackFunciton != null)
			mFinishedDialogueCallback = callbackFunciton;

		bool bStartNewDialog = CheckNewMenuDialogues();
		
		if(!bStartNewDialog && mFinishedDialogueCallback != null)
		{
			mFinishedDialogueCallback();

			mFinishedDialogueCallback = null;
		}
	}

	/// <summary>
	/// Walks the pending menu dialogues recursively from checkIndex and starts the first one whose
	/// condition holds, returning false once the index reaches the count. For "EnterChapter3" the
	/// key "3" is looked up and must match the current difficulty; "FirstGetSchematic" needs the
	/// Secondary schematic.
	/// </summary>
	private bool CheckNewMenuDialogues(int checkIndex = 0)
	{
		if(checkIndex >= Global.Instance.GetNewMenuDialogueCount())
		{
			return false;
		}

		//입장하자마자 시전되어야하는 대화인가
		//즉시 대화 시전
		string startPoint = Global.Instance.GetNewFirstStartPointMenuDialogue(checkIndex);
		
		bool canShow = true;

		if(startPoint == "FirstGetSchematic")
		{
			canShow = Global.Instance.HasSchematic("Secondary");
		}
		else if(startPoint.Contains("EnterChapter"))
		{
			string chapter = startPoint.Substring("EnterChapter".Length);
			
			if(GameData.Instance.m_dicChapter [chapter].difficultyId != Global.Instance.difficultyId)
			{
				canShow = false;
			}
		}

		if(canShow)
		{
			StartMenuDialogue(startPoint);
		}
		else
		{
			checkIndex++;

			return CheckNewMenuDialogues(checkIndex);
		}
		
		return true;
	}

	public void StartMenuDialogue(string startPoint, OnCallbackEvent callbackFunciton = null)
	{
		if(callbackFunciton != null)
			mFinishedDialogueCallback = callbackFunciton;

		Init();
		mStartPoint = startPoint;
		mDialogueType = DialogueType.Menu;
		// The loop below replaces this array with only the entries whose difficulty is empty or
		// equals the current one.
		mTargetDialogues = GameData.Instance.m_dicMenuDialogue[mStartPoint];

		var targetDialogueList = new  List<MenuDialogueInfo>();
		
		MenuDialogueInfo dialogueInfo;
		string currentDifficulty = Global.Instance.difficultyId;
		
		for(int n=0; n<mTargetDialogues.Length; n++)
		{
			dialogueInfo = mTargetDialogues[n];
			
			if(string.IsNullOrEmpty(dialogueInfo.difficulty) || 
			   currentDifficulty == dialogueInfo.difficulty)
			{
				targetDialogueList.Add(dialogueInfo);
			}
		}
		
		mTargetDialogues = targetDialogueList.ToArray();

		StartDialogueAnimation();
	}

	/// <summary>
	/// Unlike menu dialogues, no difficulty filter is applied and no callback is taken.
	/// </summary>
	public void StartMandatoryRadioDialogue(string startPoint)
	{
		Init();
		mStartPoint = startPoint;
		mDialogueType = DialogueType.MandatoryRadio;
		mTargetDialogues = GameData.Instance.mandatoryRadioDialogues [startPoint];

		StartDialogueAnimation();
	}

	public void StartRadioDialogue(string startPoint)
	{
		Init();
		mStartPoint = startPoint;
		mDialogueType = DialogueType.Radio;
		mTargetDialogues = GameData.Instance.radioDialogues [startPoint];

		StartDialogueAnimation();
	}
	
	/// <summary>
	/// The first entry is not shown here; it is shown when OnFinishOpen runs after the Open
	/// trigger.
	/// </summary>
	private void StartDialogueAnimation()
	{
		Reset();
		
		SceneSingleton<MainMenuLoadManager>.Instance.LoadPlayerHelmet( Global.Instance.helmetIdForResourceLoad, true );

		mCurrentDialogIndex = 0;		
		mState = BackState.Open;
		
		mAnimator.SetTrigger(MetaData.Open);
	}
	
	private void Reset()
	{
		communicationController.CloseTextBalloons();
	}

	/// <summary>
	/// Shows the next entry before enabling touch, so the screen button is only live once a line is
	/// up.
	/// </summary>
	public void OnFinishOpen()
	{
		ShowNextDialog();
		screenButton.interactable = true;
		indicatorObject.SetActive(true);
		soundWaveObject.SetActive(true);
	}

	/// <summary>
	/// While the coupon animation plays this returns early, so the panel is not deactivated. For
	/// menu dialogues it clears the start point and looks for another pending dialogue.
	/// </summary>
	public void OnFinishClose()
	{
		if(mIsPlayingCouponAnimation)
			return;
		
		OnDeactive();		

		if(mDialogueType == DialogueType.Menu)
		{
			mStartPoint = string.Empty;
			//끝난후에 새로운 대화가 존재하는지 검색해서 있으면 다시 시전한다.
			bool bStartNewDialog = CheckNewMenuDialogues();
		
			//새로운 대화가 없으면 끝났을때 이벤트를 발생시킨다.
			if(!bStartNewDialog && mFinishedDialogueCallback != null)
			{
				mFinishedDialogueCallback();

				mFinishedDialogueCallback = null;
			}
		}
	}
	
	public void OnPlayOpenSound()
	{
		SoundManager.Instance.PlayEffect(openClip);
	}

	public void OnPlayCloseSound()
	{
		SoundManager.Instance.PlayEffect(closeClip);
		SoundManager.Instance.StopEffect2Loop();
		SoundManager.Instance.StopEffect2();
	}

	public void OnTouchScreen()
	{
		if(!mIsDisableRunDialogue && !mIsPlayingCouponAnimation)
			ShowNextDialog();
	}

	/// <summary>
	/// Handles three kinds of entry: tutorial buttons, named functions, and ordinary text lines.
	/// </summary>
	public void ShowNextDialog()
	{
		if(mCurrentDialogIndex >= mTargetDialogues.Length)
		{
			FinishedDialogue();

			return;
		}
		
		MenuDialogueInfo info = mTargetDialogues[mCurrentDialogIndex];	//대화 탭 텍스트 정보
		
		mCurrentDialogIndex++;
		mIsDisableRunDialogue = false;
		mIsPlayingCouponAnimation = false;

		//튜토리얼 대화이다.
		if(!string.IsNullOrEmpty(info.tutorialButton))
		{
			// A MenuTutorialButton is added at runtime to the locked weapon object, with
			// firstRunOriginalButtonEvent set so the weapon's own handler still runs.
			if(info.tutorialButton == MenuTutorialButton.ButtonType.LockedSecondaryWeapon.ToString())
			{
				GameObject weaponObject = secondaryWeaponPanel.GetLockedWeapon();
				
				if(weaponObject != null)
				{
					MenuTutorialButton menuTutorialButton = weaponObject.AddComponent<MenuTutorialButton>();
					
					mIsDisableRunDialogue = true;
					menuTutorialButton.buttonType = MenuTutorialButton.ButtonType.LockedSecondaryWeapon;
					menuTutorialButton.firstRunOriginalButtonEvent = true;
					
					MakeTutorialButton(menuTutorialButton, OnTutorialButtonClick);
				}
			}
			else if(info.tutorialButton == MenuTutorialButton.ButtonType.DevelopWeapon.ToString())
			{
				GameObject buttonGroupObject = waponInfoPanel.buttonGroupObject;
				
				if(buttonGroupObject != null) 
				{
					Button tempButton = buttonGroupObject.GetComponentInChildren<Button>();
					
					// The develop button is wrapped only while it is interactable; otherwise no
					// button is made and the entry is skipped below.
					if(tempButton.interactable)
					{
						MenuTutorialButton menuTutorialButton = buttonGroupObject.AddComponent<MenuTutorialButton>();
						
						mIsDisableRunDialogue = true;
						menuTutorialButton.buttonType = MenuTutorialButton.ButtonType.DevelopWeapon;
						
						MakeTutorialButton(menuTutorialButton, OnDevelopWeaponTutorialButtonClick);
					}
				}
			}
			else
			{
				for(int n=0; n<tutorialButtonArray.Length; n++)
				{
					if(tutorialButtonArray[n].buttonType.ToString() == info.tutorialButton)
					{
						mIsDisableRunDialogue = true;
						MakeTutorialButton(tutorialButtonArray[n], OnTutorialButtonClick);
						break;
					}
				}
			}
			
			// With no matching button, the entry is skipped by recursing to the next one;
			// otherwise skip mode is switched off so the player has to press the button.
			if(!mIsDisableRunDialogue)
			{
				ShowNextDialog();
			}
			else
			{
				OffSkipFunction();
			}
		}
		else if( ! string.IsNullOrEmpty(info.function))
		{
			// Closes the panel and plays the coupon animation; any other function value sets no
			// flag and simply waits for the next touch.
			if(info.function == nameof(SachikaCouponAnimation))
			{
				mIsPlayingCouponAnimation = true;
				
				soundWaveObject.SetActive(false);
				Reset();
				mState = BackState.Close;
				mAnimator.SetTrigger(MetaData.Close);
				
				sachikaCouponAnimation.PlayAnimation();
			}

			if(mIsPlayingCouponAnimation)
			{
				OffSkipFunction();
			}
		}
		else
		{
			SetSkipButtonActive();

			//닫아있으면 열고 실행한다.
			if(mState != BackState.Open && info.Category != "Popup")
			{
				mCurrentDialogIndex--;
				
				mState = BackState.Open;
				mAnimator.SetTrigger(MetaData.Open);
				screenButton.interactable = false;
			}
			else
			{
				indicatorObject.SetActive(true);
				soundWaveObject.SetActive(true);
				
				CreateTextBalloon(info);
			}
		}
	}

	/// <summary>
	/// Puts the panel in Tutorial state with the Idle trigger and hides the indicator and sound
	/// wave; the button's click event resumes the sequence.
	/// </summary>
	private void MakeTutorialButton(MenuTutorialButton menuTutorialButton, System.Action clickEvent)
	{
		//튜토리얼버튼 초기화를 시전한다.
		Reset();
		menuTutorialButton.Init(this, clickEvent);
		
		buttonIndicator.SetActive(true);
		indicatorObject.SetActive(false);
		soundWaveObject.SetActive(false);
		mState = BackState.Tutorial;
		mAnimator.SetTrigger(MetaData.Idle);
		SoundManager.Instance.PlayEffect(indicatorClip);
	}
	
	private void OnTutorialButtonClick()
	{
		buttonIndicator.SetActive(false);

		ShowNextDialog();
	}
	
	/// <summary>
	/// Advances the dialogue first, then shows the tutorial popup text for the maximum show time.
	/// </summary>
	private void OnDevelopWeaponTutorialButtonClick()
	{
		OnTutorialButtonClick();
				
		SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperGoldIncreasePopup(GameData.Instance.texts ["Popup_Tutorial_DevelopWeapon"], MAX_FONT_SHOW_TIME );
	}
	
	private void CreateTextBalloon(MenuDialogueInfo info)
	{
		//대화 탭 텍스트
		//ex) 안녕? 내 이름은 리나야! {안*녕 할까 말까}{{이* 사*람*이다*}{저사람이 아니고!}}\n
		string originalString = GameData.Instance.texts [info.messageTextId];
		
		//Popup의 경우 말하는 텍스트가 뜨는 것이 아니라 아래 가운데에 골드 획득 뜨듯이 텍스트를 띄워준다
		if(info.Category == "Popup") 
		{
			// Popup entries use the upper popup instead of a balloon and advance immediately
			// without waiting for a touch.
			SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperGoldIncreasePopup (originalString, MAX_FONT_SHOW_TIME);
			ShowNextDialog();
		}
		else 
		{
			communicationController.StartTextBalloon(info.characterName, info.characterExpression, originalString, info.shakeType);
			
			float textActiveTime = Mathf.Clamp( FAST_PLAY_COMMUNICATION_STANDARD_TIME * originalString.Length / FONT_COUNT_STANDARD, MIN_FONT_SHOW_TIME, MAX_FONT_SHOW_TIME );	
			soundWave.SetTime(textActiveTime);
			
			if(info.Category == "Hero")
			{
				//보내는 사운드
				SoundManager.Instance.PlayEffect(sendSpeakClip[Random.Range(0, sendSpeakClip.Length)]);
			}
			else
			{
				// In skip mode the current effect is not stopped before the receive clip plays.
				if(!isSkipCommunication)
					SoundManager.Instance.StopEffect();
				
				// Chooses between the short and long receive clip: 19 characters give 1.425
				// (short) and 20 characters give 1.5 (long).
				if(textActiveTime < 1.475f)
				{
					//받는 사운드(짧음)
					if(m_IsHacked)
						SoundManager.Instance.PlaySteadyEffect(hackingReceiveShortSpeakClip);
					else
						SoundManager.Instance.PlayEffect(receiveShortSpeakClip[Random.Range(0, receiveShortSpeakClip.Length)]);
				}
				else
				{
					//받는 사운드(김)
					if(m_IsHacked)
						SoundManager.Instance.PlaySteadyEffect(hackingReceiveLongSpeakClip);
					else
						SoundManager.Instance.PlayEffect(receiveLongSpeakClip);
				}
			}
		}
	}

	/// <summary>
	/// Radio dialogues record nothing. When the panel is Open, the Close trigger leads to
	/// OnFinishClose later; otherwise OnFinishClose is called directly.
	/// </summary>
	private void FinishedDialogue()
	{
		if(mDialogueType == DialogueType.Menu)
		{
			Global.Instance.SetOldMenuDialogue(mStartPoint);
		}
		else if(mDialogueType == DialogueType.MandatoryRadio)
		{
			Global.Instance.AddShowedMandatoryRadioDialogue(mStartPoint);
			radioButtonNewmark.ResetNewMark();
		}
		
		//다음 실행시 오류범방지
		screenButton.interactable = false;
		indicatorObject.SetActive(false);
		soundWaveObject.SetActive(false);
		buttonIndicator.SetActive(false);
		OffSkipFunction();

		if(mState == BackState.Open)
		{
			mState = BackState.Close;
			mAnimator.SetTrigger(MetaData.Close);
		}
		else
		{
			OnFinishClose();
		}

		Reset();
	}

	public void OnSoundWaveHacked()
	{
		soundWave.SetHackedColor();
		m_IsHacked = true;
	}

	public void OnSoundWaveNormal()
	{
		soundWave.SetNormalColor();
		m_IsHacked = false;
	}

	private void OnDeactive()
	{
		gameObject.SetActive(false);
	}

	private void SetSkipButtonActive()
	{
		skipButtonObject.SetActive(true);
	}

	/// <summary>
	/// Toggles skip mode, which runs at 4x time scale with effects muted; resetting the counter
	/// makes Update wait a full interval before the first auto-advance.
	/// </summary>
	public void OnSkipButtonClick()
	{
		isSkipCommunication = ! isSkipCommunication;

		m_ScreenButtonDelayTime = 0f;

		if (isSkipCommunication)
		{
			Time.timeScale = 4;

			SoundManager.Instance.PlayEffect(skipClip);

			m_SkipButtonCanvasGroup.alpha = 0.5f;
		}
		else
		{
			Time.timeScale = 1;

			m_SkipButtonCanvasGroup.alpha = 1;
		}

		SoundManager.Instance.canPlayEffect = ! isSkipCommunication;
	}

	/// <summary>
	/// Restores the time scale only if skip mode was on, and hides the skip button;
	/// SetSkipButtonActive shows it again on the next ordinary line.
	/// </summary>
	private void OffSkipFunction()
	{
		if (isSkipCommunication)
			Time.timeScale = 1f;

		SoundManager.Instance.canPlayEffect = true;
		skipButtonObject.SetActive(false);
		isSkipCommunication = false;

		m_SkipButtonCanvasGroup.alpha = 1;
	}

	/// <summary>
	/// In skip mode, auto-advances through OnTouchScreen after each 0.1 unscaled seconds while
	/// touch is enabled, so tutorial and coupon blocks still hold. Unscaled time keeps the 4x time
	/// scale from shortening the interval.
	/// </summary>
	void Update()
	{
		if(!isSkipCommunication)
			return;

		if(!screenButton.interactable)
			return;

		m_ScreenButtonDelayTime += Time.unscaledDeltaTime;
		if(m_ScreenButtonDelayTime > SCREEN_TOUCH_DELAY_TIME)
		{
			m_ScreenButtonDelayTime = 0;
			OnTouchScreen();			
		}
	}
}
