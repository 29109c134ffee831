/*
 * Flies a homing missile straight for an initial distance, then steers it toward a target. It
 * tracks the target's live position only for followingTime seconds, and afterwards turns ever
 * faster toward the last recorded position. The missile explodes when it comes within arrivedRange
 * of that position or when its life time runs out. Life time counts down only during the steering
 * phase, and PostInit resets both the climb distance and the life time.
 */
using UnityEngine;

public class ChimeraMissile : Missile
{
    private const float ROTATE_ACCELERATION = 0.07f;

    public float arrivedRange = 0.3f;
    public float maxLifeTime = 10f;
    private float _lifeTime;
    private float _heightDistance;

    protected override void Update()
    {
        if (isEndExplotion)
        {
            return;
        }

        // Motion is along the local up axis, so the rotation set below alone decides the heading.
        transform.Translate(0f, speed * Time.deltaTime, 0f);

        // Until the initial distance is used up, the missile neither steers nor ages.
        if (_heightDistance <= 0f)
        {
            if (currentTime < followingTime)
            {
                currentTime += Time.deltaTime;
                targetPos = targetTransform.position;
            }
            else
            {
                // Once tracking stops, rotation speed grows by 0.07 per second, so a speed of 1
                // becomes about 1.35 after five seconds.
                rotationSpeed += ROTATE_ACCELERATION * Time.deltaTime;
            }

            _lifeTime -= Time.deltaTime;
            if (Utils.IsArrived(transform.position, targetPos, arrivedRange) || _lifeTime < 0f)
            {
                StartExplosion();
                return;
            }
            else
            {
                _change += Time.deltaTime * rotationSpeed;
                // Only the z part of the look rotation is kept, so the missile turns within the 2D
                // plane.
                rot = Quaternion.LookRotation(transform.position - targetPos , Vector3.forward);
                rot.x = 0f;
                rot.y = 0f;
                // _change only grows, so the Slerp factor climbs past 1 and the turn
                // becomes a snap.
                transform.rotation = Quaternion.Slerp(transform.rotation, rot, _change);
            }
        }
        else
        {
            _heightDistance -= speed * Time.deltaTime;
        }
    }

    protected override void PostInit(float heightDistance)
    {
        this._heightDistance = heightDistance;
        this._lifeTime = maxLifeTime;
    }
}
