/*
 * Rolling drum projectile that plays a spin sound whenever it is initialised and shakes the camera
 * lightly on every frame it is alive. Touching an obstacle-tagged collider destroys it at once
 * instead of running the base collision handling. On death it deactivates, plays a non-overlapping
 * explosion sound, shakes the camera more strongly and starts a hit explosion at its position.
 */
using UnityEngine;

public class Waltz2Drum1 : Projectile {
    public AudioClip explosionClip;
    public AudioClip spinClip;
    public float explosionShakeTime = 0.3f;
    public float explosionShakeIntensity = 0.3f;
    public float rollingShakeIntensity = 0.1f;

    public override void Init(Vector3 position, float angle, float speed, float rotationSpeed, bool invincible, float lifeDistance = 0f, bool isLookDirectionAtStart = false, bool isMoveRotateDirection = false)
    {
        base.Init(position, angle, speed, rotationSpeed, invincible, lifeDistance, isLookDirectionAtStart, isMoveRotateDirection);
        SoundManager.Instance.PlayEffect(spinClip);
    }

    public override void Init()
    {
        base.Init();

        SoundManager.Instance.PlayEffect(spinClip);
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        // Obstacles end the drum here and return early, so the base trigger logic never sees them.
        if (other.CompareTag("Obstacle"))
        {
            StartDie();
            return;
        }
        base.OnTriggerEnter2D(other);
    }

    protected override void Update()
    {
        base.Update();
        // A short 0.05 s shake requested each frame gives a steady rumble while the drum is
        // rolling.
        CameraManager.Instance.Shake(0.05f, rollingShakeIntensity);
    }

    protected override void StartDie()
    {
        base.StartDie();
        OnDeactive();
        SoundManager.Instance.PlayEffectNoOverlap(explosionClip);
        CameraManager.Instance.Shake(explosionShakeTime, explosionShakeIntensity);
        ExplosionManager.Instance.StartHitExplosion(transform.position);
    }
}
