/*
 * Shows a poison countdown bar that follows the player. StartPoison caches the player on first
 * use, fills the bar and activates the object. Each LateUpdate then sets the fill to remaining
 * time over total time and subtracts deltaTime. When the remainder reaches zero, it hides itself
 * and calls OffPoison on the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoisonTimerManager : MonoBehaviour 
{
    public Image bar;
    private GameObject target;
    private float poisonTimer;
    private float poisonDurationTime;

    
    private void Init()
    {
        if (target != null)
            return;
        target = SceneSingleton<StageManager>.Instance.playerObject;
    }
    public void StartPoison(float poisonDuration)
    {
        Init();
        poisonTimer = poisonDuration;
        poisonDurationTime = poisonDuration;
        SetTimerValue(1);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Shortens the remaining time but not the total, so the bar drops: with 5 total, removing 2 at
    /// full shows 0.6.
    /// </summary>
    public void DecreaseDurationTime(float decreaseTime)
    {
        poisonDurationTime -= decreaseTime;
    }

    public void Deactive()
    {
        gameObject.SetActive(false);
    }

    private void SetTimerValue(float percent)
    {
        bar.fillAmount = percent;
    }

    void LateUpdate()
    {
        if (target)
        {
            transform.position = target.transform.position;
        }
        if (poisonDurationTime <= 0)
        {
            Deactive();
            target.GetComponent<Player>().OffPoison();
        }
        else
        {
            SetTimerValue(poisonDurationTime / poisonTimer);
        }
        // Subtracted after the bar is drawn, so the zero check sees the change on the next frame.
        poisonDurationTime -= Time.deltaTime;
    }
}
