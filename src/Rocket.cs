/*
 * Flies a rocket along its own up axis until it passes a trigger height, then homes on a randomly
 * offset point near the target and explodes on reaching that point's height. Init places and turns
 * the rocket, picks the miss offset and computes the trigger height; StartExplosion spawns the
 * explosion, plays a random clip, shakes the camera, hides the sprite and sets isArrive so Update
 * stops until the next Init.
 */
using System;
using UnityEngine;

// 낙하 로켓
public class Rocket : MonoBehaviour
{
    public UnityEngine.AudioClip[] explosionClipArray;

    public GameObject rocketImageObject;

    public ParticleSystem particle;

    // 추가 추적 시간
    public float followingTime = 1f;
    // 타겟으로 부터 떨어진 반경
    public float missRadius = 0.6f;

    private int damage;
    private string weaponId;
    private Transform targetTransform;
    private Quaternion targetRotation;
    private Vector3 targetPos;
    private float speed;
    private float rotationSpeed;
    private float currentRocketRotationFactor;
    private float offsetTimer;
    /// <summary>
    /// Holds the absolute trigger y from Init, then float.MinValue once passed so the homing branch
    /// stays active on every later frame.
    /// </summary>
    private float heightDistance;
    private bool isArrive = false;
    private Vector3 missRadiusPos;
    private readonly Vector3 explosionScale = new Vector3(4, 4, 1);

    public void Init(int damage, Vector3 position, Transform targetTransform, float speed, float startAngleDgree, float rotationSpeed, float heightDistance, string weaponId)
    {
        // 로켓 초기화
        transform.position = position;
        transform.Rotate(Vector3.forward, startAngleDgree);
        particle.loop = true;
        isArrive = false;
        rocketImageObject.SetActive(true);

        this.damage = damage;
        this.weaponId = weaponId;
        this.speed = speed;
        this.rotationSpeed = rotationSpeed;
        this.targetTransform = targetTransform;

        currentRocketRotationFactor = 0;

        offsetTimer = 0;
        targetPos = targetTransform.position;
        missRadiusPos = (Vector3)UnityEngine.Random.insideUnitCircle * missRadius;
        // Trigger y is the higher of the aim point and the start, plus the given height: target y
        // 0, offset y 0.2, start y -3 and height 5 give 5.2.
        this.heightDistance = Mathf.Max(targetTransform.position.y + missRadiusPos.y, transform.position.y) + heightDistance;   // y 위치

        transform.rotation = Quaternion.AngleAxis(startAngleDgree, Vector3.forward);
    }

    private void StartExplosion()
    {
        // 폭발 생성
        WeaponManager.secondaryBombId++;
        GameObject explosionObject = SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(transform.position, damage, WeaponManager.secondaryBombId, weaponId, 1f);

        // 폭발 사운드
        SoundManager.Instance.PlayEffect(explosionClipArray[UnityEngine.Random.Range(0, explosionClipArray.Length)]);

        // 폭발 이펙트
        explosionObject.transform.localScale = explosionScale;
        SceneSingleton<CameraManager>.Instance.Shake(0.2f, 0.2f, 0.017f, true);

        rocketImageObject.SetActive(false);
        isArrive = true;
        particle.loop = false;
    }

    // The Gizmos class allows you to draw various Gizmos for visualisation in the scene view
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(targetPos + missRadiusPos, 0.3f);
    }

    private void Update()
    {
        if (isArrive)
            return;

        transform.Translate(0, speed * Time.deltaTime, 0);

        if (heightDistance < transform.position.y)
        {
            if (offsetTimer < followingTime)
            {
                // The target is re-read only for followingTime seconds of homing, after which the
                // aim point stays fixed.
                offsetTimer += Time.deltaTime;
                targetPos = targetTransform.position + missRadiusPos;
            }

            if (transform.position.y <= targetPos.y + missRadiusPos.y)
            {
                StartExplosion();
                return;
            }

            // Slerp clamps its factor at 1, so with rotationSpeed 2 the turn reaches the target
            // rotation fully after 0.5 seconds of homing.
            currentRocketRotationFactor += Time.deltaTime * rotationSpeed;
            heightDistance = float.MinValue;

            targetRotation = Quaternion.LookRotation(transform.position - (targetPos + missRadiusPos), Vector3.forward);
            // Zeroing x and y leaves only the z and w parts, turning the rocket about the z axis
            // alone.
            targetRotation.x = 0;
            targetRotation.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, currentRocketRotationFactor);
        }
    }
}
