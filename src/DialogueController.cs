/*
 * Plays a queued sequence of dialogue entries and routes each one by its type to the communication
 * panel, the object text balloon, a camera shake or an enemy hook. StartDialogue filters the
 * requested ids by difficulty into a queue and starts the first entry. Each later call to
 * NextDialogue dequeues one entry. When the panel has to close first, the work continues in a
 * completion callback, and _isWaitForCommunicationProcess marks that gap. Skip mode runs time at
 * 4x, mutes effects, and lets Update advance by itself every 0.1 unscaled seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

public class DialogueController : MonoBehaviour
{
	public delegate void OnCallbackEvent();

	public CommunicationPanel communicationPanel;
	public ObjectTextBalloonController objectTextBalloonController;
	public Button communicationSkipButton;
	public Animator communicationSkipAnimation;
	public GameObject animationSkipButtonObject;
	public GameObject simpleSkipButtonObject;
	public VCREffect vcrEffect;
	public AudioClip skipClip;
	private OnCallbackEvent _callbackFunction;
	/// <summary>
	/// StartDialogue fills this and NextDialogue drains it one entry per call. Awake creates it
	/// with room for 20 entries, and it grows past that if needed.
	/// </summary>
	private Queue<DialogueInfo> _dialogueInfoQueue;
	private DialogueInfo _currentDialogueInfo;
	/// <summary>
	/// Set while the panel is closing and a completion callback is still to run, so Update's skip
	/// auto-advance cannot dequeue another entry during the close.
	/// </summary>
	private bool _isWaitForCommunicationProcess;
	/// <summary>
	/// FinishDialogue clears this, so a NextDialogue that arrives late, such as the one from the
	/// shake coroutine, does nothing.
	/// </summary>
	private bool _isStartDialogue;
	private const int _DEFAULT_DIALOGUE_INFO_QUEUE_SIZE = 20;
	private bool _isFinishSkipButtonActive;
	/// <summary>
	/// Unscaled seconds gathered since the last skip advance, so the 4x timeScale does not shorten
	/// the interval.
	/// </summary>
	private float _skipSpeed;
	private const float _SKIP_INTERVAL = 0.1f;
	private CanvasGroup _simpleSkipCanvas;

	[field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public bool isSkipCommunication { get; private set; }

	private void ShowObjectTextBalloon()
	{
		// The panel close that set the wait flag is done, so skip mode may advance again.
		_isWaitForCommunicationProcess = false;
		string description = GameData.Instance.texts[_currentDialogueInfo.messageTextId];
		objectTextBalloonController.StartTextBalloon(_currentDialogueInfo.speakerPosition, description, _currentDialogueInfo.audioClip, _currentDialogueInfo.hold, isSkipCommunication);
	}

	/// <summary>
	/// Entries with an empty difficulty play on every difficulty, and the others play only on a
	/// match. An id missing from m_dicDialogue throws at the dictionary lookup. If no entry passes
	/// the filter, the skip button is hidden and NextDialogue goes straight to the finishing path.
	/// </summary>
	public void StartDialogue(string[] dialogueIdArray, OnCallbackEvent callbackFunciton = null, bool finishWithActiveSkipButton = false)
	{
		Init();
		_isStartDialogue = true;
		string difficultyId = Global.Instance.difficultyId;
		for (int i = 0; i < dialogueIdArray.Length; i++)
		{
			DialogueInfo dialogueInfo = GameData.Instance.m_dicDialogue[dialogueIdArray[i]];
			if (string.IsNullOrEmpty(dialogueInfo.difficulty) || difficultyId == dialogueInfo.difficulty)
			{
				_dialogueInfoQueue.Enqueue(dialogueInfo);
			}
		}
		_callbackFunction = callbackFunciton;
		_isFinishSkipButtonActive = finishWithActiveSkipButton;
		if (_dialogueInfoQueue.Count > 0)
		{
			SetSkipButtonActive();
		}
		else
		{
			OffSkipFunction();
		}
		NextDialogue();
	}

	private void SetToAnimationSkipButton()
	{
		animationSkipButtonObject.SetActive(value: true);
		simpleSkipButtonObject.SetActive(value: false);
	}

	public void Init()
	{
		_dialogueInfoQueue.Clear();
		communicationPanel.Init();
		objectTextBalloonController.Init();
		_isFinishSkipButtonActive = false;
		_isWaitForCommunicationProcess = false;
	}

	private void Update()
	{
		// Skip mode advances only when there is a current entry and no panel close is pending.
		if (!isSkipCommunication || _currentDialogueInfo == null || _isWaitForCommunicationProcess)
		{
			return;
		}
		// Each advance waits until a screen can take a tap. At 60 fps each frame adds about 0.0167
		// s, so roughly six to seven frames pass between advances.
		if (communicationPanel.screenButton.interactable || objectTextBalloonController.screenButton.interactable)
		{
			_skipSpeed += Time.unscaledDeltaTime;
			if (_skipSpeed > _SKIP_INTERVAL)
			{
				_skipSpeed = 0f;
				NextDialogue();
			}
		}
	}

	private void SetToSimpleSkipButton()
	{
		animationSkipButtonObject.SetActive(value: false);
		simpleSkipButtonObject.SetActive(value: true);
		_simpleSkipCanvas.alpha = 1f;
	}

	public void SetCommuncationSound(bool useRealSound)
	{
		communicationPanel.isRealSound = useRealSound;
	}

	private void StartCameraShakeByFinishCommunication()
	{
		_isWaitForCommunicationProcess = false;
		if (!string.IsNullOrEmpty(_currentDialogueInfo.audioClip))
		{
			SoundManager.Instance.StopEffect2();
			SoundManager.Instance.PlayEffect2(Resources.Load<AudioClip>("Sounds/Voices/" + _currentDialogueInfo.audioClip));
		}
		StartCoroutine(StartCameraShakeCoroutine());
	}

	public void OnSkipButtonClick()
	{
		// Toggles skip mode. The animator's object is switched off and on again so its animation
		// restarts from the beginning.
		isSkipCommunication = !isSkipCommunication;
		_skipSpeed = 0f;
		vcrEffect.enabled = isSkipCommunication;
		communicationSkipAnimation.enabled = isSkipCommunication;
		communicationSkipAnimation.gameObject.SetActive(value: false);
		communicationSkipAnimation.gameObject.SetActive(value: true);
		if (isSkipCommunication)
		{
			// A paused timeScale of 0 is left alone, so turning skip on or off never unpauses the
			// game.
			if (Time.timeScale != 0f)
			{
				Time.timeScale = 4f;
			}
			_simpleSkipCanvas.alpha = 0.5f;
			SoundManager.Instance.PlayEffect(skipClip);
		}
		else
		{
			if (Time.timeScale != 0f)
			{
				Time.timeScale = 1f;
			}
			_simpleSkipCanvas.alpha = 1f;
		}
		SoundManager.Instance.canPlayEffect = !isSkipCommunication;
	}

	public void FinishDialogue()
	{
		SoundManager.Instance.canPlayEffect = true;
		// The started flag is cleared and the skip button handled before the callback runs, so a
		// callback that calls StartDialogue keeps its new dialogue running.
		_isStartDialogue = false;
		if (!_isFinishSkipButtonActive)
		{
			OffSkipFunction();
		}
		if (_callbackFunction != null)
		{
			_callbackFunction();
		}
	}

	public void SetSkipButtonActive()
	{
		// In the tutorial the button is always the simple one. In the Loading and Finish states
		// the animated button appears only once the stage's end id has been cleared at least once.
		string key = GameData.Instance.FindEndStageId(Global.Instance.stageId);
		communicationSkipButton.gameObject.SetActive(value: true);
		if (Global.Instance.isTutorial)
		{
			SetToSimpleSkipButton();
			return;
		}
		switch (StageManager.Instance.gameState)
		{
		case StageManager.GameState.Loading:
		case StageManager.GameState.Finish:
			if (Global.Instance.GetStageTotalClearCount(key) > 0)
			{
				SetToAnimationSkipButton();
			}
			else
			{
				SetToSimpleSkipButton();
			}
			break;
		default:
			SetToSimpleSkipButton();
			break;
		}
	}

	public void CloseAll()
	{
		if (communicationPanel.isActiveAndEnabled)
		{
			// The panel closes with a null callback, so neither FinishDialogue nor the dialogue
			// callback runs from here.
			communicationPanel.FinishCommunication(null);
		}
		else
		{
			objectTextBalloonController.FinishTextBalloon();
		}
		OffSkipFunction();
	}

	private void Awake()
	{
		_dialogueInfoQueue = new Queue<DialogueInfo>(_DEFAULT_DIALOGUE_INFO_QUEUE_SIZE);
		_simpleSkipCanvas = simpleSkipButtonObject.GetComponent<CanvasGroup>();
	}

	public void OffSkipFunction()
	{
		// The timeScale and effects are restored only when skip mode was on, so a timeScale set
		// elsewhere is left as it is.
		if (isSkipCommunication)
		{
			Time.timeScale = 1f;
			SoundManager.Instance.canPlayEffect = true;
		}
		communicationSkipButton.gameObject.SetActive(value: false);
		communicationSkipAnimation.enabled = false;
		vcrEffect.enabled = false;
		isSkipCommunication = false;
		_isWaitForCommunicationProcess = false;
		SoundManager.Instance.StopEffect3Loop();
	}

	private IEnumerator StartCameraShakeCoroutine()
	{
		CameraManager.Instance.Shake(2.5f, 0.4f, 0.017f, true);
		// This wait uses scaled time, so in skip mode the 3 seconds last about 0.75 real seconds.
		yield return new WaitForSeconds(3f);
		NextDialogue();
	}

	public void NextDialogue()
	{
		if (!_isStartDialogue)
		{
			return;
		}
		if (_dialogueInfoQueue.Count > 0)
		{
			_currentDialogueInfo = _dialogueInfoQueue.Dequeue();
			objectTextBalloonController.FinishTextBalloon();
			// The type is matched as an exact string. An entry of any other type is dequeued
			// without showing anything.
			if (_currentDialogueInfo.dialogueType == "Ui")
			{
				if (communicationPanel.isActiveAndEnabled)
				{
					communicationPanel.SetValue(_currentDialogueInfo);
					communicationPanel.ShowMessage();
				}
				else
				{
					communicationPanel.gameObject.SetActive(value: true);
					// A panel that was closed is activated and Init runs before SetValue. A panel
					// that is already open is updated in place.
					communicationPanel.Init();
					communicationPanel.SetValue(_currentDialogueInfo);
				}
			}
			else if (_currentDialogueInfo.dialogueType == "Object")
			{
				if (communicationPanel.isActiveAndEnabled)
				{
					// The panel must close first, and the balloon opens from its completion
					// callback.
					communicationPanel.FinishCommunication(ShowObjectTextBalloon);
					_isWaitForCommunicationProcess = true;
				}
				else
				{
					ShowObjectTextBalloon();
				}
			}
			else if (_currentDialogueInfo.dialogueType == "CameraShake")
			{
				if (communicationPanel.isActiveAndEnabled)
				{
					communicationPanel.FinishCommunication(StartCameraShakeByFinishCommunication);
					_isWaitForCommunicationProcess = true;
				}
				else
				{
					StartCameraShakeByFinishCommunication();
				}
			}
			else if (_currentDialogueInfo.dialogueType == "DialogeFunction")
			{
				// The enemy hook runs without advancing the queue here.
				StageManager.Instance.enemy.DialogeFunction();
			}
		}
		else if (communicationPanel.isActiveAndEnabled)
		{
			communicationPanel.FinishCommunication(FinishDialogue);
			_isWaitForCommunicationProcess = true;
		}
		else
		{
			objectTextBalloonController.FinishTextBalloon();
			FinishDialogue();
		}
	}
}
