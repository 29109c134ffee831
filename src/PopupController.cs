/*
 * Shows queued popups one at a time. AddPopup enqueues, and when the controller is idle it
 * schedules an open; after a short unscaled delay in Update, that open dequeues one popup, enables
 * the background and animator, initializes the popup and fires the open trigger. The next popup is
 * opened only when CheckNextPopup is called, and an empty queue then fires the close trigger and
 * returns to idle. Awake must create the queue before any other call, and Init must run to mark
 * the controller idle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PopupController : MonoBehaviour
{
	private Queue<PopupInfo>		popupQueue		= null;
	private bool					isIdle			= false;
	private bool					isDelaying		= false;
	
	private Image					backgroundImage	= null;
	private Animator				animator		= null;

	private float delayTimer;

	public bool						usePopupDelay			= true;

	public void Init()
	{
		isIdle = true;
		ClearAllPopup();
	}
	
	/// <summary>
	/// Popup의 목록을 비운다.
	/// </summary>
	public void ClearAllPopup()
	{
		isDelaying = false;
		StopTimerPopups();
		
		if(popupQueue != null)
		{
			popupQueue.Clear();
		}
	}
	
	public int GetPopupCount()
	{
		return popupQueue.Count;
	}

	public void AddPopup(PopupInfo popupInfo)
	{
		popupQueue.Enqueue(popupInfo);
		
		if(isIdle)
		{
			DelayOpenPopup();
		}
	}

	public void AddTimerPopup(PopupInfo popupInfo, float remainTime)
	{
		// Timer popups wait as coroutines on this component, so StopTimerPopups and ClearAllPopup
		// cancel any that are not yet queued.
		StartCoroutine(DisplayTimerPopup(popupInfo, remainTime));
	}

	IEnumerator DisplayTimerPopup(PopupInfo popupInfo, float remainTime)
	{
		yield return new WaitForSeconds(remainTime);
		
		AddPopup(popupInfo);
		
		yield break;
	}
	
	void DelayOpenPopup()
	{
		isIdle = false;
		if(usePopupDelay)
		{
			// Counting down unscaled time lets the open happen even while the game's time scale is
			// zero; at about 0.0167 s per frame, the 0.02 s timer opens on the second frame.
			delayTimer   = 0.02f;
			isDelaying   = true;
		}
		else
		{
			OpenPopup();
		}
	}

	void Update()
	{
		if(isDelaying)
		{
			delayTimer -= Time.unscaledDeltaTime;
			if(delayTimer < 0)
			{
				isDelaying = false;
				OpenPopup();
			}
		}
	}

	void OpenPopup()
	{
		if(popupQueue.Count > 0)
		{
			// The animator and background are re-enabled here after DeactiveAnimator has turned
			// them off.
			if(animator.enabled == false)
			{
				backgroundImage.enabled   = true;
				animator.enabled  = true;
			}

			PopupInfo popupInfo = popupQueue.Dequeue();
			popupInfo.popup.gameObject.SetActive(true);
			popupInfo.popup.Init(popupInfo.onConfirm, popupInfo.onCancel, popupInfo.parameters);
			animator.SetTrigger(MetaData.Open);
		}
		else
		{
			animator.SetTrigger(MetaData.Close);
			isIdle = true;
		}
	}

	public void CheckNextPopup()
	{
		DelayOpenPopup();
	}
	
	public void DeactiveAnimator()
	{
		// Popup을 비활성화 한다.
		backgroundImage.enabled   = false;
		animator.enabled  = false;
	}

	void Awake()
	{
		popupQueue = new Queue<PopupInfo>();
		backgroundImage = this.GetComponent<Image>();
		animator = this.GetComponent<Animator>();
	}

	public void StopTimerPopups()
	{
		StopAllCoroutines();
	}
}
