/*
 * Hands out pooled objects by name from ObjectPoolController and sets each one up as a given
 * projectile kind. Every Start method fetches the object with GetObject, looks up the matching
 * component and calls its Init. It returns that component so callers can adjust it further. The
 * named pool entry must carry the component that method expects.
 */
using UnityEngine;

public class ProjectileController : ObjectPoolController
{
    public Projectile StartProjectile(string projectileName, Vector3 position, float angleDegree = 0f, float speed = 0f, float rotationSpeed = 0f, bool invincible = false, float lifeDistance = 0f, bool isLookDirectionAtStart = false, bool isMoveRotateDirection = false)
    {
        GameObject fromPool = base.GetObject(projectileName);
        Projectile component = fromPool.GetComponent<Projectile>();
        // With only the name and position given, the defaults leave the projectile motionless, not
        // invincible and with no distance limit.
        component.Init(position, angleDegree, speed, rotationSpeed, invincible, lifeDistance, isLookDirectionAtStart, isMoveRotateDirection);
        return component;
    }

    public Missile StartMissile(string projectileName, Vector3 position, Transform targetTransform, float speed, int startAngleDegree, float rotationSpeed, float heightDistance)
    {
        GameObject fromPool = base.GetObject(projectileName);
        Missile component = fromPool.GetComponent<Missile>();
        // Missile.Init sets its own position, so none is set here.
        component.Init(position, targetTransform, speed, startAngleDegree, rotationSpeed, heightDistance);
        return component;
    }

    public SimpleLifeTimeProjectile StartSimpleLifeTimeProjectile(string projectileName, Vector3 position, float angleDegree, float speed, float lifeDistance)
    {
        GameObject fromPool = base.GetObject(projectileName);
        SimpleLifeTimeProjectile component = fromPool.GetComponent<SimpleLifeTimeProjectile>();
        // SimpleLifeTimeProjectile.Init takes no position, so it is placed here before Init runs.
        component.transform.position = position;
        component.Init(angleDegree, speed, lifeDistance);
        return component;
    }

    public AnimationCurveProjectile StartAnimationCurveProjectile(string projectileName, Vector3 startPosition, Vector3 goalPosition, float rotationSpeed)
    {
        GameObject fromPool = base.GetObject(projectileName);
        AnimationCurveProjectile component = fromPool.GetComponent<AnimationCurveProjectile>();
        // Unlike the other kinds, this one receives both a start and a goal position rather than
        // an angle and speed.
        component.Init(startPosition, goalPosition, rotationSpeed);
        return component;
    }

    public WormProjectile StartWormProjectile(string projectileName, Vector3 startPosition, float angle, float speed)
    {
        GameObject fromPool = base.GetObject(projectileName);
        WormProjectile component = fromPool.GetComponent<WormProjectile>();
        component.Init(startPosition, angle, speed);
        return component;
    }
}
