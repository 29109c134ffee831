/*
 * One thunder strike spot: a warning ground animation held by AnimationPauseUtil until
 * ResumeGround releases it, the strike itself started at a chosen normalized time, and a separate
 * ground marker used during walks. Reset hides all three.
 */
using UnityEngine;

public class AngeroThunder : MonoBehaviour
{
    public Animator thunerAnimator;
    public Animator groundAnimator;
    public Animator moveGroundAnimator;
    public AnimationPauseUtil animationPauseUtil;

    public void StartThunder(float normalizedTime)
    {
        thunerAnimator.gameObject.SetActive(true);
        thunerAnimator.Play(0, 0, normalizedTime);
    }

    public void StartGround()
    {
        groundAnimator.gameObject.SetActive(true);
        animationPauseUtil.enabled = true;
    }

    public void ResumeGround()
    {
        // Restores normal speed and releases the hold.
        groundAnimator.speed = 1f;
        animationPauseUtil.enabled = false;
    }

    public void Reset()
    {
        thunerAnimator.gameObject.SetActive(false);
        groundAnimator.gameObject.SetActive(false);
        moveGroundAnimator.gameObject.SetActive(false);
    }

    public void StartGroundForMove()
    {
        moveGroundAnimator.gameObject.SetActive(true);
    }
}
