/*
 * Fires volleys of projectiles from a transform, each aimed at a random angle within plus or minus
 * the range around attackAngle, with a random speed within plus or minus the speed range. Init
 * cancels pending volleys and stores the settings; StartFire plays the fire clip once, fires one
 * volley now and schedules the rest with Invoke. StopFire and OnDisable cancel scheduled volleys.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(ProjectileController))]
public class RandomRangeProjectiles : MonoBehaviour
{
    public GameObject nameObject;

    public float rotationSpeed;

    private ProjectileController projectileController;

    private Transform attackTransform;

    public bool isLookDirectionAtStart = true;

    private float attackAngle = 270;
    private float attackAngleRange = 80;
    private float attackSpeed = 5;
    private float attackSpeedRandomRange;
    private int attackCount = 3;
    private float attackInterval = 0.1f;
    private int attackIntervalCount = 10;

    public AudioClip fireClip;

    private void Awake()
    {
        projectileController = GetComponent<ProjectileController>();
    }

    private void OnDisable()
    {
        StopFire();
    }

    public void StopFire()
    {
        CancelInvoke();
    }

    public void Init(Transform attackTransform, float angle, float range, float speed, int count, float interval, int intervalCount, float randomSpeedRange = 0)
    {
        // 공격 종료
        CancelInvoke();

        // 설정
        this.attackTransform = attackTransform;
        attackAngle = angle;
        attackAngleRange = range;
        attackSpeed = speed;
        attackCount = count;
        attackInterval = interval;
        attackIntervalCount = intervalCount;
        attackSpeedRandomRange = randomSpeedRange;
    }

    /// <summary>
    /// Queued volleys read attackAngle when they run, so a change here also redirects volleys
    /// already scheduled.
    /// </summary>
    public void SetValue(float angle)
    {
        attackAngle = angle;
    }

    private void Attack()
    {
        // Range is a half-width here: angle 270 and range 80 give shots anywhere between 190 and
        // 350 degrees.
        for (int i = 0; i < attackCount; i++)
        {
            // Each count fires one projectile.
            if (attackCount > 0)
                projectileController.StartProjectile(nameObject.name, attackTransform.position, attackAngle + UnityEngine.Random.Range(-attackAngleRange, attackAngleRange),
                    attackSpeed + UnityEngine.Random.Range(-attackSpeedRandomRange, attackSpeedRandomRange), rotationSpeed, true, 0, isLookDirectionAtStart, false);
        }
    }

    public void StartFire()
    {
        // 발사 사운드 재생
        SoundManager.Instance.PlayEffect(fireClip);

        // 미사일 발사
        for (int j = 0; j < attackIntervalCount; j++)
        {
            // With the default 10 volleys at 0.1 seconds they run at 0, 0.1 ... 0.9 seconds; an
            // interval count of 0 fires nothing.
            if (j == 0)
                Attack();
            else
                Invoke("Attack", attackInterval * j);
        }
    }
}
