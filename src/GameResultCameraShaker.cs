/*
 * Shakes the object around its starting position. At random intervals the shake amplitude jumps to
 * maxShakeValue. Every shakeMoveInterval seconds the object is placed at a random offset within
 * that amplitude, and the amplitude then decays toward minShakeValue.
 */
using UnityEngine;

public class GameResultCameraShaker : MonoBehaviour
{
    public float minShakeValue = 0.1f;
    public float maxShakeValue = 0.5f;
    public float decreaseValue = 0.05f;
    public float shakeMinInterval = 1f;
    public float shakeMaxInterval = 1f;
    public float shakeMoveInterval = 0.034f;

    private float shakeTime;
    private float shakeValue;
    private float shakeMoveTime;
    private Vector3 shakeCenterPosition;
    private Vector3 shakePosition;

    void Update()
    {
        this.shakeTime -= Time.deltaTime;

        // When the countdown runs out, a new interval is drawn and the amplitude resets to the
        // maximum. With both interval defaults at 1, a burst starts every second.
        if (this.shakeTime <= 0f)
        {
            ResetShakeTime();

            this.shakeValue = this.maxShakeValue;
        }

        this.shakeMoveTime += Time.deltaTime;

        if (this.shakeMoveTime >= this.shakeMoveInterval)
        {
            // Subtracting the interval instead of zeroing it keeps the leftover time, but at most
            // one move happens per frame.
            this.shakeMoveTime -= this.shakeMoveInterval;

            this.shakePosition = this.shakeCenterPosition;
            this.shakePosition.x += Random.Range(-this.shakeValue, this.shakeValue);
            this.shakePosition.y += Random.Range(-this.shakeValue, this.shakeValue);
            this.transform.position = this.shakePosition;
            if (this.shakeValue > this.minShakeValue)
            {
                // The decay uses this frame's deltaTime, not the elapsed interval. For example,
                // 0.05 at 0.016 s per frame removes 0.0008 per move, and the result is clamped at
                // minShakeValue.
                this.shakeValue = Mathf.Max(this.shakeValue - this.decreaseValue * Time.deltaTime, this.minShakeValue);
            }
        }
    }

    void Start()
    {
        this.shakeValue = this.minShakeValue;
        ResetShakeTime();
        // The centre is captured only once, so any later change to the position is overwritten by
        // the next shake move.
        this.shakeCenterPosition = this.transform.position;
    }

    private void ResetShakeTime()
    {
        this.shakeTime = Random.Range(this.shakeMinInterval, this.shakeMaxInterval);
    }
}
