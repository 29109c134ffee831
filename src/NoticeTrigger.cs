/*
 * Times how long an object with the target tag stays inside a 2D trigger, and after the stay time
 * fires the registered callback with a set probability. Init supplies the callback, stay time and
 * chance. canNotice gates the timing, and while it is false the timer is held at zero. With
 * isRepeatNotice the callback can fire once per stay period; otherwise it fires once until the
 * target enters again.
 */
using UnityEngine;


public class NoticeTrigger : MonoBehaviour
{
    public delegate void OnNoticeEvent(GameObject targetObject);

    public string targetTagName;
    public bool isRepeatNotice;

    private OnNoticeEvent onNoticeEvent;

    private bool _isInTrigger;
    public bool isInTrigger
    {
        get { return _isInTrigger; }
    }

    private float timer;
    private float triggerStayTime = 1.0f;
    private float noticeChance = 1.0f;
    private GameObject targetGameObject;

    private bool _canNotice = false;
    public bool canNotice
    {
        set { _canNotice = value; }
        get { return _canNotice; }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag(targetTagName) && other.isActiveAndEnabled)
        {
            _isInTrigger = false;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(targetTagName) && other.isActiveAndEnabled)
        {
            _isInTrigger = true;
            timer = 0;
            // A later tagged object entering restarts the timer and replaces the object passed to
            // the callback.
            targetGameObject = other.gameObject;
        }
    }


    /// <summary>
    /// This clears the inside flag, so an object already inside is not timed until it enters again.
    /// </summary>
    public void Init(OnNoticeEvent newCallbackFunction, bool canNotice, float time, float rate)
    {
        this.onNoticeEvent = newCallbackFunction;
        this.canNotice = canNotice;
        this._isInTrigger = false;
        timer = 0;
        this.triggerStayTime = time;
        this.noticeChance = rate;
    }

    public void OffNoticeAndResetStayTime()
    {
        this.canNotice = false;
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (canNotice == false)
        {
            timer = 0;
            return;
        }
        if (_isInTrigger)
        {
            timer += Time.deltaTime;

            if (timer >= triggerStayTime)
            {
                // A failed roll still uses up the period. With rate 0.3 the callback runs on
                // roughly 30% of periods.
                if (Random.value < noticeChance && onNoticeEvent != null)
                {
                    onNoticeEvent(targetGameObject);
                }

                if (isRepeatNotice)
                {
                    timer = 0;
                }
                else
                {
                    // Clearing the flag stops further notices until OnTriggerEnter2D sets it
                    // again.
                    _isInTrigger = false;
                }
            }
        }
    }
}
