/*
 * Lets a looping particle system run for a delay, then turns looping off and counts down the
 * remaining particle lifetime. The collider is disabled shortly before the end, and the target
 * object is then deactivated. Each enable restarts the sequence.
 */
using UnityEngine;

public class RoccoPositionSmokeLoopStop : MonoBehaviour
{
    public ParticleSystem targetParticleSystem;
    public float loopStopDelay = 3f;
    public GameObject deactiveTarget;
    public Collider2D collider2d;

    private bool isNeedLoopStop;
    private bool isUpdating;
    private float startCounter;
    private float endCounter;

    private float startColliderDeactiveTime = 0.5f;

    private void OnEnable()
    {
        this.isNeedLoopStop = true;
        this.isUpdating = true;

        this.targetParticleSystem.loop = true;
        this.collider2d.enabled = true;

        // Counter starts at the delay modulo the duration plus 0.1 s; with delay 3 and duration 2
        // it starts at 1.1, so looping stops 1.9 s later.
        this.startCounter = loopStopDelay % targetParticleSystem.duration + 0.1f;
        this.endCounter = targetParticleSystem.startLifetime + 0.1f;
    }

    private void Update()
    {
        if (this.isUpdating == false)
        {
            return;
        }

        if (this.isNeedLoopStop)
        {
            this.startCounter += Time.deltaTime;
            if (this.startCounter >= loopStopDelay)
            {
                this.targetParticleSystem.loop = false;
                // The same counter is reused for the countdown, loaded with the particle lifetime
                // plus 0.1 s.
                this.startCounter = this.endCounter;
                this.isNeedLoopStop = false;
            }
        }
        else
        {
            this.startCounter -= Time.deltaTime;
            if (this.startCounter <= 0)
            {
                this.deactiveTarget.SetActive(false);
                this.isUpdating = false;
            }
            else if (this.startCounter < this.startColliderDeactiveTime)
            {
                // With lifetime 1, the countdown from 1.1 turns the collider off after 0.6 s and
                // deactivates the target at 1.1 s.
                this.collider2d.enabled = false;
            }
        }
    }
}
