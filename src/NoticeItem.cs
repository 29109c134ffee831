/*
 * Animates one on-screen notice: SetText fills the text, slides the item left from the anchor by a
 * distance fitted to the text and starts a two-second countdown, after which Update fades it out
 * and returns it to Idle. MoveDown pushes an item that is still Moveing one row lower. Update
 * eases the rect toward its target each frame. The owner reads currentState and noticeIndex to
 * choose which item to reuse.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeItem : MonoBehaviour
{
    public enum State
    {
        Idle,
        Moveing,
        Dispear,
    }

    [Space]
    public Text text;
    public CanvasGroup canvasGroup;

    public int noticeIndex { get; private set; }
    public State currentState {get{ return _currentState;}} 

    private State _currentState;
    private RectTransform thisRect;
    private Vector2 targetPosition;
    private Vector2 currentPosition;
    private bool isMove;
    private float disappearTime;

    private const int textMaxWidth = 450;
    private const int edgeSize = 40;
    private const int yMargin = 53;
    
    private const float moveSpeed = 10f;
    private const float minimumValue = 0.1f;
    private const float disappearStartTime = 2f;
    private const float disappearSpeed = 2f;
    
    private static readonly Vector2 initPosition = new Vector2(0f, 0f);

    private void Awake()
    {
        thisRect = GetComponent<RectTransform>();
        targetPosition = Vector2.zero;
    }

    public void SetText(string str, int index)
    {
        text.text = str;
        noticeIndex = index;
        disappearTime = disappearStartTime;
        _currentState = State.Moveing;
        thisRect.anchoredPosition = initPosition;
        // The slide distance is clamped: a text 300 wide gives -340, and any preferred width above
        // 410 stops at -450.
        targetPosition.x = -Mathf.Min(textMaxWidth, (text.preferredWidth + edgeSize));
        targetPosition.y = 0;
        isMove = true;
        currentPosition = thisRect.anchoredPosition;
        canvasGroup.alpha = 1; 
        gameObject.SetActive(true);
    }
    public void Init()
    {
        _currentState = State.Idle;
        gameObject.SetActive(false);
        noticeIndex = 0;
    }
    public void MoveDown()
    {
        if (currentState != State.Moveing)
            return; 
        // Snaps the horizontal position to its target so the item only eases vertically after a
        // push; a push during the slide-in cuts the slide short.
        currentPosition.x = targetPosition.x;
        // Pushes stack, so three calls put the target at -159.
        targetPosition.y -= yMargin;
        isMove = true;
    }

    void Update()
    {
        // The countdown keeps running; once below zero the state stays Dispear and alpha drops by
        // 2 per second, so a fully visible item fades out in about half a second.
        disappearTime -= Time.deltaTime;
        if(disappearTime < 0)
        {
            _currentState = State.Dispear;
            canvasGroup.alpha -= (disappearSpeed * Time.deltaTime);
            if(canvasGroup.alpha <= 0)
            {
                gameObject.SetActive(false);
                _currentState = State.Idle;
            }
        }
        
        if (!isMove)
            return;
        
        if (Mathf.Abs(currentPosition.x - targetPosition.x) < minimumValue &&
                Mathf.Abs(currentPosition.y - targetPosition.y) < minimumValue)
        {
            isMove = false;
            thisRect.anchoredPosition = targetPosition;
        }
        else
        {
            // Each frame covers deltaTime*10 of the remaining gap, about 17 percent at 60 fps, so
            // motion slows near the target until the 0.1 threshold above ends it.
            currentPosition.x += (targetPosition.x - currentPosition.x) * Time.deltaTime * moveSpeed;
            currentPosition.y += (targetPosition.y - currentPosition.y) * Time.deltaTime * moveSpeed;
            thisRect.anchoredPosition = currentPosition;
        }
    }
}
