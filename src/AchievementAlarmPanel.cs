/*
 * Shows achievement names one at a time in a panel that slides in from the left by its own width,
 * stays open for a while, then slides back out. ShowAlarm activates the object, then starts the
 * slide if the panel is idle or queues the name if it is not. Update runs the state machine
 * Opening, Open, Closeing, Idle. When a slide-out finishes it dequeues the next name or hides the
 * panel. Reset drops pending names and hides it at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementAlarmPanel : MonoBehaviour
{
    public Text achievementTitleText;
    
    private RectTransform rectTransform;
    
    /// <summary>
    /// The resting position captured in Awake is the open spot, and the closed spot is one panel
    /// width to its left; with opened x=0 and width 300, closed x is -300.
    /// </summary>
    private Vector2 openedPosition;
    private Vector2 closedPosition;
    
    //UI Animation에 사용되는 상태
	private enum AlarmAnimtionState
	{
        Idle,
        Opening,
        Open,
		Closeing
	}
    
    private AlarmAnimtionState state = AlarmAnimtionState.Idle;
    /// <summary>
    /// The animation works on this copy's x and writes it back to the RectTransform each frame; y
    /// is always taken from the RectTransform.
    /// </summary>
    private Vector2 currentPosition;
    private Vector2 target;
    private float elapsedTime;
    public float animationSpeed = 0.1f;
    public float alarmShowTime = 2;
    public float animationThreshold = 0.5f;
    

    //보여줄 업적 이름들을 queue로 관리
    private Queue<string> queue = new Queue<string>();

    void Awake()
    {
        this.rectTransform = this.GetComponent<RectTransform>();

        this.openedPosition = this.rectTransform.anchoredPosition;
        this.closedPosition = new Vector2(this.openedPosition.x - this.rectTransform.sizeDelta.x, this.openedPosition.y);
    }
	
	public void ShowAlarm(string achievementId)
	{
		this.gameObject.SetActive(true);
		// Any state other than Idle means a name is showing, so the new name waits. The name is
		// resolved through AchievementManager at call time, not when it is shown.
		if (this.state != AlarmAnimtionState.Idle)
        {
            this.queue.Enqueue(AchievementManager.Instance.GetName(achievementId));
        }
        else
        {
            StartShow(AchievementManager.Instance.GetName(achievementId));
        }
	}
	
	private void StartShow(string achievementName)
    {
        achievementTitleText.text = achievementName;
        // StartShow always puts the panel back at the closed x first, so a name started while the
        // panel is still on screen also slides in from off screen.
        this.rectTransform.anchoredPosition = new Vector2(this.closedPosition.x, this.rectTransform.anchoredPosition.y);
        this.currentPosition = this.rectTransform.anchoredPosition;
        this.state = AlarmAnimtionState.Opening;
    }

    void Update()
    {
        if (this.state == AlarmAnimtionState.Opening)
        {
            // Interpolate the position based on distance
            if (Mathf.Abs(this.currentPosition.x -this.openedPosition.x) < this.animationThreshold)
            {
                this.rectTransform.anchoredPosition = new Vector2(this.openedPosition.x, this.rectTransform.anchoredPosition.y);
                // The hold timer starts only once the panel is fully open, so the slide-in time
                // does not count against alarmShowTime.
                this.elapsedTime = 0;// 열릴때는 2초 보여야하니까
                this.state = AlarmAnimtionState.Open;
            }
            else
            {
                // Each frame the panel covers a fraction of the remaining distance equal to
                // animationSpeed times the frame time; with 300 left, speed 0.1 and 0.016 s it
                // moves 0.48. The unscaled time keeps it moving while the game's time scale is
                // zero.
                this.currentPosition.x -= (this.currentPosition.x - this.openedPosition.x) * animationSpeed * Time.unscaledDeltaTime;
                this.rectTransform.anchoredPosition = new Vector2(this.currentPosition.x, this.rectTransform.anchoredPosition.y);
            }
        }
        else if (this.state == AlarmAnimtionState.Closeing)
        {
            // Interpolate the position based on distance
            if (Mathf.Abs(this.currentPosition.x - this.closedPosition.x) < this.animationThreshold)
            {
                this.rectTransform.anchoredPosition = new Vector2(this.closedPosition.x, this.rectTransform.anchoredPosition.y);
                // A queued name starts straight from the closed spot without passing through Idle,
                // so the panel stays active between back-to-back alarms.
                if(this.queue.Count > 0)
                {
                    this.StartShow(this.queue.Dequeue());
                }
                else
                {
                    this.state = AlarmAnimtionState.Idle;
                    this.gameObject.SetActive(false);
                }
            }
            else
            {
                this.currentPosition.x -= (this.currentPosition.x - this.closedPosition.x) * animationSpeed * Time.unscaledDeltaTime;
                this.rectTransform.anchoredPosition = new Vector2(this.currentPosition.x, this.rectTransform.anchoredPosition.y);
            }
        }
        else if (state == AlarmAnimtionState.Open)
        {
            this.elapsedTime += Time.unscaledDeltaTime;
            if (this.elapsedTime > this.alarmShowTime)
            {
                this.state = AlarmAnimtionState.Closeing;
            }
        }
    }
	
	/// <summary>
	/// Reset leaves the panel wherever it is; the next StartShow moves it back to the closed x.
	/// </summary>
	public void Reset()
	{
		this.queue.Clear();
        this.state = AlarmAnimtionState.Idle;
        this.elapsedTime = 0;
		this.gameObject.SetActive(false);
	}
}
