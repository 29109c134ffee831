/*
 * Fires volleys that spread attackCount projectiles evenly across an arc of attackAngleRange
 * degrees centred on attackAngle. Init cancels pending volleys and stores the settings, and the
 * SetValue overloads change the angle or origin, which volleys still queued pick up when they run.
 * StartFire fires one volley now and schedules the rest with Invoke; each volley plays the fire
 * clip. StopFire and OnDisable cancel what is queued.
 */
using UnityEngine;

[RequireComponent(typeof(ProjectileController))]
public class RangeProjectiles : MonoBehaviour
{
    public GameObject nameObject;

    private ProjectileController projectileController;

    private Transform attackTransform;

    public bool isLookDirectionAtStart = true;

    private float attackAngle = 270;            // 공격 각도
    private float attackAngleRange = 80;        // 공격 각도 범위
    private float attackSpeed = 5;              // 공격 속도
    private float attackRotationSpeed;
    private int attackCount = 3;                // 발 발사 갯수
    private float attackInterval = 0.1f;        // 발사 간격
    private int attackIntervalCount = 10;       // 발사 간격이 적용된 횟수
    private bool attackIsMoveRotateDirection = false;

    public AudioClip fireClip;

    public void StartFire()
    {
        // 미사일 발사
        for (int j = 0; j < attackIntervalCount; j++)
        {
            // The first volley goes out at once and volley j after j times attackInterval;
            // attackTransform must be set by Init or SetValue before this runs.
            if (j == 0)
                Attack();
            else
                Invoke("Attack", attackInterval * j);
        }
    }

    private void Awake()
    {
        projectileController = GetComponent<ProjectileController>();
    }

    public void StopFire()
    {
        CancelInvoke();
    }

    private void Attack()
    {
        // Here range is the full arc: angle 270, range 80 and count 3 give start 230 and step 40,
        // so shots at 230, 270 and 310.
        float startAngle = attackAngle - attackAngleRange * 0.5f;

        for (int i = 0; i < attackCount; i++)
        {
            // This check keeps count-1 from being zero in the division. A count
            // of 1 fires a single shot at the attack angle.
            float shotAngle = attackCount > 1 ? startAngle + i * (attackAngleRange / (attackCount - 1)) : attackAngle;
            // Unlike RandomRangeProjectiles, the rotation speed and move-rotate flag stored by
            // Init are passed through here.
            projectileController.StartProjectile(nameObject.name, attackTransform.position, shotAngle,
                attackSpeed, attackRotationSpeed, true, 0, isLookDirectionAtStart, attackIsMoveRotateDirection);
        }

        // 발사 사운드 재생
        SoundManager.Instance.PlayEffect(fireClip);
    }

    public void Init(Transform attackTransform, float angle, float range, float speed, int count, float interval, int intervalCount, float rotationSpeed = 0, bool isMoveRotateDirection = false)
    {
        // 공격 종료
        CancelInvoke();

        // 설정
        this.attackTransform = attackTransform;
        attackAngle = angle;
        attackAngleRange = range;
        attackSpeed = speed;
        attackRotationSpeed = rotationSpeed;
        attackCount = count;
        attackInterval = interval;
        attackIntervalCount = intervalCount;
        attackIsMoveRotateDirection = isMoveRotateDirection;
    }

    public void SetValue(float angle)
    {
        attackAngle = angle;
    }

    public void SetValue(Transform attackTransform)
    {
        this.attackTransform = attackTransform;
    }

    private void OnDisable()
    {
        StopFire();
    }
}
