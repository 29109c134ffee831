/*
 * Spawns projectiles at random points inside a circle around a given transform, pulled into a
 * shrunken copy of the stage's player attack bounds. Init must run first: it cancels pending
 * shots, copies and shrinks the bounds, and stores count, radius and interval. AttackOneShot fires
 * every shot in one frame, while AttackWithInterval fires one now and schedules the rest with
 * Invoke, which OnDisable and the next Init cancel.
 */
using System;
using UnityEngine;

/// <summary>
/// 원 내에 일정 주기로 발사체 출력
/// </summary>
[RequireComponent(typeof(ProjectileController))]
public class RandomInsideCircleProjectiles : MonoBehaviour
{
    public GameObject nameObject;

    public float boundReduce = 0.3f;

    private Bounds playerAttackBounds;

    private ProjectileController projectileController;

    private Transform attackTransform;

    private int attackCount = 7;
    private float attackCircleRadius = 2;
    private float attackInterval = 0.2f;

    private void Awake()
    {
        projectileController = GetComponent<ProjectileController>();
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    public void Init(Transform attackTransform, int newCount, float radius, float interval)
    {
        // 공격 종료
        CancelInvoke();

        // 스테이지 영역 초기화
        playerAttackBounds = SceneSingleton<StageManager>.Instance.playerAttackBounds;
        // A negative Expand shrinks the size by boundReduce on each axis, so 0.3 pulls each edge
        // in by 0.15.
        playerAttackBounds.Expand(-boundReduce);

        // 설정
        this.attackTransform = attackTransform;
        attackCount = newCount;
        attackCircleRadius = radius;
        attackInterval = interval;
    }

    private void StartAttack()
    {
        // insideUnitCircle gives a point within radius 1, so with radius 2 each shot lands up to 2
        // units from the transform, keeping the transform's z.
        Vector3 startPosition = attackTransform.position + (Vector3)UnityEngine.Random.insideUnitCircle * attackCircleRadius;

        // Bounds left at zero size (before Init, or an empty stage area) skip clamping; clamping
        // also forces z to 0.
        if (playerAttackBounds.size.x > 0 || playerAttackBounds.size.y > 0)
            startPosition = new Vector3(Mathf.Clamp(startPosition.x, playerAttackBounds.min.x, playerAttackBounds.max.x), Mathf.Clamp(startPosition.y, playerAttackBounds.min.y, playerAttackBounds.max.y), 0);

        projectileController.StartProjectile(nameObject.name, startPosition, 0, 0, 0, false, 0, false, false);
    }

    /// <summary>
    /// 한번에 count 만큼 발사체를 발사
    /// </summary>
    public void AttackOneShot()
    {
        for (int i = 0; i < attackCount; i++)
            StartAttack();
    }

    /// <summary>
    /// interval의 시간동안 1발씩 총 count만큼 발사체를 발사
    /// </summary>
    public void AttackWithInterval()
    {
        for (int i = 0; i < attackCount; i++)
        {
            // With 7 shots and a 0.2 interval, shots go at 0, 0.2 ... 1.2 seconds, each taking a
            // fresh random point around the transform's position at that moment.
            if (i == 0)
                StartAttack();
            else
                Invoke("StartAttack", i * attackInterval);
        }
    }

    private void OnDrawGizmosSelected()
    {
        if (playerAttackBounds.size.x > 0 || playerAttackBounds.size.y > 0)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube(playerAttackBounds.center, playerAttackBounds.size);
        }
    }
}
