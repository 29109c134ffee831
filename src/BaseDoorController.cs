/*
 * Drives a door through an Animator: Open, Close, BeforeOpen and Closed each set an animation
 * trigger and record a State value, or record None if the object is inactive. OnFinishOpen and
 * OnFinishClose, when called, move the door into Opened or Closed and run any stored callback.
 * While the stage's game state is Finish, opening shows the indicator object. In that state, a
 * Player-tagged collider entering an open door stops input, hides the indicator, stops the
 * player's simulation and closes the door with the stage's win-result routine as the close
 * callback. Awake must run before any trigger call so that doorAnimator is set.
 */
using UnityEngine;



public class BaseDoorController : MonoBehaviour
{
    public GameObject elevatorIndicatorObject;

    public bool cameraFocusWhenOpen;
    public float cameraFocusOffsetY;

    public AudioClip openClip;
    public AudioClip closeClip;

    protected Animator doorAnimator;
    protected OnCallbackEvent closeCallback;
    protected OnCallbackEvent openCallback;
    protected State currentState;

    public delegate void OnCallbackEvent();

    /// <summary>
    /// Open and Close are set when their trigger fires, and Opened only by OnFinishOpen. Closed is
    /// set by BeforeOpen, Closed and OnFinishClose, and None marks a call made while the object was
    /// inactive.
    /// </summary>
    public enum State: int
    {
        None = 0,
        Opened = 1,
        Open = 2,
        Closed = 3,
        Close = 4,
    }



    public State state
    { 
        get { return currentState; }
    }



    protected virtual void Awake()
    {
        this.doorAnimator = GetComponent<Animator>();
    }

    public virtual void Init()
    {
        // The indicator is turned back on only by Open during the Finish state.
        elevatorIndicatorObject.SetActive(false);
    }

    public virtual void BeforeOpen()
    {
        if(gameObject.activeSelf == true)
        {
            doorAnimator.SetTrigger(MetaData.Beforeopen);
            currentState = State.Closed;
        }
        else
        {
            currentState = State.None;
        }
    }

    public virtual void Open()
    {
        if (gameObject.activeSelf == true)
        {
            doorAnimator.SetTrigger(MetaData.Open);
            currentState = State.Open;
            SoundManager.Instance.PlayEffect(openClip);

            if (cameraFocusWhenOpen)
            {
                SceneSingleton<CameraManager>.Instance.ChangeTarget(transform, 0.5f, cameraFocusOffsetY);
            }
        }
        else
        {
            currentState = State.None;
        }

        // This check runs even when the object is inactive, so the indicator can appear although
        // no open animation played.
        if (SceneSingleton<StageManager>.Instance.gameState == StageManager.GameState.Finish)
        {
            elevatorIndicatorObject.SetActive(true);
        }
    }

    public virtual void Close(OnCallbackEvent closeCallbackFunciton = null)
    {
        // This replaces any earlier callback, including with null, and is stored even when the
        // object is inactive; it runs only when OnFinishClose is called.
        closeCallback = closeCallbackFunciton;

        if (gameObject.activeSelf == true)
        {
            doorAnimator.SetTrigger(MetaData.Close);
            currentState = State.Close;
            SoundManager.Instance.PlayEffect(closeClip);
        }
        else
        {
            currentState = State.None;
        }
    }

    public virtual void OnFinishClose()
    {
        if (closeCallback != null)
        {
            closeCallback();
        }

        // The callback runs first, so during it the state still reads Close.
        currentState = State.Closed;
    }

    public virtual void Closed()
    {
        if (gameObject.activeSelf == true)
        {
            doorAnimator.SetTrigger(MetaData.Closed);
            currentState = State.Closed;
        }
        else
        {
            currentState = State.None;
        }
    }


    



    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && other.isActiveAndEnabled && SceneSingleton<StageManager>.Instance.gameState == StageManager.GameState.Finish)
        {
            // Once Close has run, the state is Close, so the player touching the door again does
            // not restart the close sequence.
            if (currentState == State.Open || currentState == State.Opened)
            {
                SceneSingleton<StageManager>.Instance.StopJoystick();
                elevatorIndicatorObject.SetActive(false);

                SceneSingleton<StageManager>.Instance.playerObject.GetComponent<Player>().SetSimulated(false);
                // StartWinResult runs only after OnFinishClose fires at the end of the close.
                Close(SceneSingleton<StageManager>.Instance.StartWinResult);
            }
        }
    }

    public virtual void OnFinishOpen()
    {
        if (openCallback != null)
        {
            openCallback();
        }

        currentState = State.Opened;

        if (cameraFocusWhenOpen)
        {
            // Hands camera focus back to the player, undoing the door focus that Open set.
            SceneSingleton<CameraManager>.Instance.ChangeTarget(SceneSingleton<StageManager>.Instance.playerObject.transform, 0.5f, 0f);
        }
    }
}
