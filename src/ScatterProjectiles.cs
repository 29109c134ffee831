/*
 * Fires a timed burst of projectiles through the required ProjectileController, each one scattered
 * around a single aim angle. Init stores the aim, spread and timing. Attack then fires the first
 * shot at once and schedules the rest with Invoke.
 */
using UnityEngine;
using System;

//Projectilecontellor íKL
[RequireComponent(typeof(ProjectileController))]
public class ScatterProjectiles : MonoBehaviour
{
    public GameObject nameObject;
    public AudioClip fireClip;

    private ProjectileController projectileController;

    private Transform attackTransform;
    private float angle;
    private float range;
    private int count;
    private float interval;
    private float speed;

    private float lifeDistance;

    void Awake()
    {
        projectileController = GetComponent<ProjectileController>(); //bNgL[^qÆÅÌçÜÅ¦íKL
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    public void StopFire()
    {
        CancelInvoke();
    }


    public void Init(Transform attackTransform, float angle, float range, int count, float interval, float speed, float lifeDistance = 0.0f)
    {
        CancelInvoke();
        this.attackTransform = attackTransform;
        this.angle = angle;
        this.range = range;
        this.count = count;
        this.interval = interval;
        this.speed = speed;
        this.lifeDistance = lifeDistance;

    }

    public void Attack()
    {
        for (int i = 0; i < count; i++)
        {
            if (i == 0)
            {
                StartProjectile();
            }
            else
            {
                // With count 3 and interval 0.2, shots leave at 0, 0.2 and 0.4 seconds.
                // CancelInvoke in Init, StopFire and OnDisable drops any shots still pending.
                Invoke("StartProjectile", interval * i);
            }
        }
    }

    void StartProjectile()
    {
        SoundManager.Instance.PlayEffect(fireClip);
        // The spread is centred on angle: angle 90 with range 30 gives a random heading between 75
        // and 105.
        float angleDegree = angle + UnityEngine.Random.Range(-range * 0.5f, range * 0.5f);

        projectileController.StartProjectile(nameObject.name, attackTransform.position, angleDegree, speed, 0, true,lifeDistance);
    }

}
