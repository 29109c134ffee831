/*
 * Spawns pooled objects in rings that grow outward from an attack transform, one ring every
 * betweenTime seconds. StartFire begins the sequence, and it stops by itself after spawnCount
 * rings. Each ring places m_DirectionCount points at equal angles, with the vertical offset scaled
 * by yPositinoRate. Points outside the stage's player attack bounds are skipped.
 */
using UnityEngine;

public class DirectionXLinearSpawner : MonoBehaviour
{
    public GameObject nameObject;
    public ObjectPool objectPool;

    private Transform m_AttackTransform;
    private int m_DirectionCount;
    private int m_SpawnCount;
    private float m_BetweenDistance;
    private float m_BetweenTime;
    private bool m_IsFire;
    private float m_Time;

    public float yPositinoRate = 1.0f;
    private int m_Index;
    public float startAngle = -90.0f;

    public void Init(Transform attackTransform, int directionCount, int spawnCount, float betweenDistance, float betweenTime)
    {
        m_AttackTransform = attackTransform;
        m_DirectionCount = directionCount;
        m_SpawnCount = spawnCount;
        m_BetweenDistance = betweenDistance;
        m_BetweenTime = betweenTime;
    }

    public void StartFire()
    {
        // A full interval in the timer makes the first ring spawn on the next Update.
        m_Time = m_BetweenTime;
        this.m_Index = 0;
        m_IsFire = true;
    }

    public void StopFire()
    {
        m_IsFire = false;
    }

    void Update()
    {
        if (m_IsFire == false) return;

        m_Time += Time.deltaTime;
        if (m_Time >= m_BetweenTime)
        {
            m_Time -= m_BetweenTime;
            // The index is incremented before it is used, so the rings sit at 1 through spawnCount
            // times betweenDistance. For example, a count of 3 and a distance of 0.5 give rings at
            // 0.5, 1.0 and 1.5. The ring that triggers StopFire is still spawned in this frame.
            if (++m_Index >= m_SpawnCount)
            {
                StopFire();
            }

            Vector3 pos;
            var angle = this.startAngle * Mathf.Deg2Rad;
            // The directions split the full circle evenly, so a count of 4 gives a 90-degree step
            // starting at startAngle.
            var angleSpace = Mathf.PI * 2 / m_DirectionCount;
            for (int i = 0; i < m_DirectionCount; i++)
            {
                pos = m_AttackTransform.position;
                pos.x += Mathf.Cos(angle) * (this.m_BetweenDistance * this.m_Index);
                // Scaling only y turns the ring into an ellipse. A rate of 0.5, for example,
                // halves its height.
                pos.y += Mathf.Sin(angle) * (this.m_BetweenDistance * this.m_Index) * yPositinoRate;
                angle += angleSpace;

                if (Utils.IsInnerBounds(SceneSingleton<StageManager>.Instance.playerAttackBounds, pos) == false) continue;

                objectPool.GetObjectForType(nameObject.name, pos);
            }
        }
    }
}
