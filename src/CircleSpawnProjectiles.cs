/*
 * Spawns a ring or arc of pooled objects around a given transform in a single call. Init stores
 * the arc's centre angle, width, count and radius, and SetValue later re-aims only the centre.
 * FireOneShot spreads the points evenly across the arc and jitters each one randomly. Points that
 * fall outside the stage's player attack bounds are skipped.
 */
using System;
using UnityEngine;

public class CircleSpawnProjectiles : MonoBehaviour 
{
    public GameObject[] nameObjectArray;
    public ObjectPool objectPool;

    public float spawnPositionRandomRange;
    
    private float m_StartAngle;
    private int m_SpawnCount;
    private float m_Distance;

    private float m_AngleRange = 360.0f;

    public void Init(float startAngle, float angleRange, int spawnCount, float distance)
    {
        // Adding 360 does not change the cosine or sine of the angle, so the direction is the same
        // as startAngle itself.
        m_StartAngle = startAngle + 360;
        m_AngleRange = angleRange;
        m_SpawnCount = spawnCount;
        m_Distance = distance;
    }

    public void SetValue(float startAngle)
    {
        m_StartAngle = startAngle + 360;
    }

    public void FireOneShot(Transform startPosition)
    {
        var startPos = startPosition.position;
        // The step between points is the arc width divided by the count, in radians.
        var angle = this.m_AngleRange / this.m_SpawnCount * Mathf.Deg2Rad;
        // The first point sits half the total spread before the centre, so the points are centred
        // on the start angle. For example, a centre of 90, a width of 90 and a count of 3 give a
        // 30-degree step and points at 60, 90 and 120.
        var angleCornor = m_StartAngle * Mathf.Deg2Rad - angle * (m_SpawnCount - 1) * 0.5f;

        Vector3 pos;
        for (int i = 0; i < m_SpawnCount; i++)
        {
            pos = startPos;
            pos.x += Mathf.Cos(angleCornor) * this.m_Distance + UnityEngine.Random.Range(-spawnPositionRandomRange, spawnPositionRandomRange);
            pos.y += Mathf.Sin(angleCornor) * this.m_Distance + UnityEngine.Random.Range(-spawnPositionRandomRange, spawnPositionRandomRange);

            // The angle advances before the bounds check, so a skipped point still keeps the
            // spacing of the rest.
            angleCornor += angle;

            if (Utils.IsInnerBounds(SceneSingleton<StageManager>.Instance.playerAttackBounds, pos) == false) continue;

            // A prefab is picked at random for each point, and the pool is asked for it by name.
            // The integer Random.Range excludes its upper bound, so the index stays inside the
            // array.
            objectPool.GetObjectForType(nameObjectArray[UnityEngine.Random.Range(0, nameObjectArray.Length)].name, pos);
        }
    }
}
