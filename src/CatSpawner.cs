/*
 * Runs a two-stage cat enemy wave from pooled objects. It spawns a left and right triangle pair
 * first, then a left and right line pair once the triangles' combined HP reaches zero, and calls
 * the stored callback once the line pair's combined HP also reaches zero. The spawned enemies
 * report their deaths back through OnDieCatTriangle and OnDieCatLine, and they fire through the
 * projectile components cached in Awake. Init clears the completion flag and sets the callback, so
 * it must run before a wave.
 */
using UnityEngine;

public class CatSpawner : ObjectPoolController
{
    public delegate void OnDieAllSubEnemyCallback();

    public GameObject catTriangleMoveFromLeft;
    public GameObject catTriangleMoveFromRight;
    public GameObject catLineMoveFromLeft;
    public GameObject catLineMoveFromRight;

    /// <summary>
    /// Set by Init and invoked at most once per Init, because m_IsAllDieCalled guards it.
    /// </summary>
    private OnDieAllSubEnemyCallback m_DieAllSubEnemyCallback = null;
    private RandomRangeProjectiles m_RandomRangeProjectiles;
    private LinearProjectiles m_LinearProjectiles;

    /// <summary>
    /// Once true, both death handlers return early, so later deaths neither restart the line stage
    /// nor repeat the callback until Init clears it again.
    /// </summary>
    private bool m_IsAllDieCalled = false;

    public void Init(OnDieAllSubEnemyCallback dieAllSubEnemyCallback)
    {
        base.Init();

        m_IsAllDieCalled = false;
        m_DieAllSubEnemyCallback = dieAllSubEnemyCallback;
    }

    public void StartCatTriangle()
    {
        GameObject target = GetObject(catTriangleMoveFromLeft.name);
        // The true argument finds the mover even while its object is inactive, which is why the
        // object is activated explicitly before Init.
        CatTriangleMove move = target.GetComponentInChildren<CatTriangleMove>(true);
        move.gameObject.SetActive(true);
        move.Init();

        target = GetObject(catTriangleMoveFromRight.name);
        move = target.GetComponentInChildren<CatTriangleMove>(true);
        move.gameObject.SetActive(true);
        move.Init();
    }

    public void OnDieCatTriangle()
    {
        if (m_IsAllDieCalled) return;

        // Summing both sides means the line stage starts only when the second triangle dies: HP of
        // 0 and 5 sums to 5 and does nothing, while 0 and 0 starts it.
        if (GetCatTrianglesHp() <= 0)
            StartCatLine();
    }

    public int GetCatTrianglesHp()
    {
        return GetMovingObjectsCurrentHp(catTriangleMoveFromLeft.name) + GetMovingObjectsCurrentHp(catTriangleMoveFromRight.name);
    }

    private void StartCatLine()
    {
        GameObject target = GetObject(catLineMoveFromLeft.name);
        CatLineMove move = target.GetComponentInChildren<CatLineMove>(true);
        move.gameObject.SetActive(true);
        move.Init();

        target = GetObject(catLineMoveFromRight.name);
        move = target.GetComponentInChildren<CatLineMove>(true);
        move.gameObject.SetActive(true);
        move.Init();
    }

    /// <summary>
    /// LinearProjectiles 발사
    /// </summary>
    public void StartLinearProjectiles(Transform attackTransform, float speed)
    {
        m_LinearProjectiles.Init(attackTransform, speed, 0, false);
        m_LinearProjectiles.StartFire(attackTransform, -90, 0);
    }

    protected override void Awake()
    {
        base.Awake();

        // Both projectile components are looked up on this same object, and the Start*Projectiles
        // methods use these cached references, so Awake must have run first.
        m_RandomRangeProjectiles = GetComponent<RandomRangeProjectiles>();
        m_LinearProjectiles = GetComponent<LinearProjectiles>();
    }

    public void OnDieCatLine()
    {
        if (m_IsAllDieCalled) return;

        // Same two-sided sum as the triangle stage, so the callback fires only after both line
        // cats are down.
        if (GetMovingObjectsCurrentHp(catLineMoveFromLeft.name) + GetMovingObjectsCurrentHp(catLineMoveFromRight.name) <= 0)
        {
            m_DieAllSubEnemyCallback.Invoke();
            m_IsAllDieCalled = true;
        }
    }

    public void StartRandomRangeProjectiles(Transform attackTransform, float angle, float range, float speed, int count, float interval, int intervalCount, float randomSpeedRange)
    {
        m_RandomRangeProjectiles.Init(attackTransform, angle, range, speed, count, interval, intervalCount, randomSpeedRange);
        m_RandomRangeProjectiles.StartFire();
    }
}
