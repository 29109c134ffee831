/*
 * Base class for animated popups that handles confirm and cancel. Awake gets the Animator and
 * connects the optional buttons. Init then fires the open trigger, stores the caller's callbacks,
 * registers the Android-style back key with ApplicationManager when cancel is visible, and plays a
 * sound. Confirm and cancel each fire the End trigger, run their callback, remove that back-key
 * handler and play the close clip. OnDeactive hides the popup and asks the parent PopupController
 * to show the next one.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasePopup : MonoBehaviour {
    //*********************************************************************
	// Private Variables
    //
    //*********************************************************************
    protected                   OnConfirmCallbackEvent          _onConfirmCallbackEvent;
    protected                   OnCancelCallbackEvent           _onCancelCallbackEvent;
    /// <summary>
    /// Set in Awake and used by Init and both close handlers, so Awake must have run first.
    /// </summary>
    protected                   Animator                        _animator;
    //*********************************************************************
	// Public Variables
    //
    //*********************************************************************
    public AudioClip            initClip;
    public AudioClip            closeClip;
    public Button               confirmButton;
    public Button               cancelButton;
    //*********************************************************************
	// Initialize Variables
    //
    //*********************************************************************

    //*********************************************************************
	// Get, Set Methods
    //
    //*********************************************************************

    //*********************************************************************
	// Contruct Methods
    //
    //*********************************************************************


    //*********************************************************************
	// Life Cycle Methods
    //
    //*********************************************************************
    protected virtual void Awake() {
        _animator = GetComponent<Animator>();

        if (confirmButton) {
            // The lambdas call the virtual methods, so subclass overrides also run from button
            // clicks.
            confirmButton.onClick.AddListener(() => { OnConfirmEvent(); });
        }

        if (cancelButton) {
            cancelButton.onClick.AddListener(() => { OnCancelEvent(); });
        }
    }

    //*********************************************************************
	// Event Callback Methods
    //
    //*********************************************************************

    //*********************************************************************
	// Public Methods
    //
    //*********************************************************************
    public delegate void OnConfirmCallbackEvent();
    public delegate void OnCancelCallbackEvent();

    public virtual void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values) {
        _animator.SetTrigger(MetaData.KEY_ANIM_POPUP_INIT);
        // Both callbacks are replaced on every Init, so ones from an earlier Init are dropped, and
        // null means no callback.
        _onConfirmCallbackEvent = confirmCallbackFunction;
        _onCancelCallbackEvent = cancelCallbackFunction;

        // The back key is tied to cancel only when the cancel button is shown; this condition must
        // match the checks in both close handlers so every registration is removed again.
        if (cancelButton != null && cancelButton.gameObject.activeSelf) {
            ApplicationManager.Instance.SetBackKeyEvent(OnCancelEvent);
        }

        SoundManager.Instance.PlaySteadyEffect(initClip);
    }

    public virtual void OnCancelEvent() {
        // The closing animation starts before the callback runs, so a callback that opens another
        // popup does so while this one is animating out.
        _animator.SetTrigger(MetaData.End);

        if (_onCancelCallbackEvent != null) {
            _onCancelCallbackEvent();
        }

        if (cancelButton != null && cancelButton.gameObject.activeSelf) {
            ApplicationManager.Instance.CancelBackKeyEvent(OnCancelEvent);
        }

        SoundManager.Instance.PlayEffect(closeClip);
    }

    public virtual void OnConfirmEvent() {
        _animator.SetTrigger(MetaData.End);

        if (_onConfirmCallbackEvent != null) {
            _onConfirmCallbackEvent();
        }

        if (cancelButton != null && cancelButton.gameObject.activeSelf) {
            ApplicationManager.Instance.CancelBackKeyEvent(OnCancelEvent);
        }

        SoundManager.Instance.PlayEffect(closeClip);
    }

    public virtual void OnDeactive() {
        gameObject.SetActive(false);
        // Needs a PopupController on this object or one of its ancestors so the next queued popup
        // can be shown.
        transform.GetComponentInParent<PopupController>().CheckNextPopup();
    }

    //*********************************************************************
	// Private Methods
    //
    //*********************************************************************

}
