/*
 * Pulls poison egg, spread, smoke and fire objects from the inherited pool and places them around
 * a target. Awake caches the world positions of attackPositionGroup's children as launch points.
 * Init must run after Awake: it reads the stage's attack bounds, shrinks them, stores the target
 * and reorders the launch points. SetValues supplies the count, fly time, spread time and bound
 * shrink. StartPoisonEggs then schedules one DelayStartPoisonEgg per egg, and each one takes the
 * next launch point in turn and aims at a random spot near the target.
 */
using UnityEngine;

public class PoisonSpawner : ObjectPoolController
{
    public float poisonEggStartInterval = 0.25f;
    public GameObject poisonEggObject;
    public GameObject poisonEggSpreadObject;
    public GameObject poisonEggSmokeObject;
    public GameObject firePoisonEggObject;
    public Transform attackPositionGroup;
    public float targetRadius = 3.0f;

    private Bounds m_Bounds;
    private Transform m_Target;
    private int m_TotalPoisonEggCount;
    private float m_PoisonEggFlyTime;
    private float m_SpreadTime;
    /// <summary>
    /// Init reads this value, so it uses whatever SetValues last stored, or 0.3 before any call.
    /// </summary>
    private float m_BoundReduce = 0.3f;
    private Vector3[] m_TargetPositionArray;
    private int m_IndexTargetPositionArray;

    protected override void Awake()
    {
        base.Awake();

        // Positions are copied once, so moving the child transforms later has no effect on launch
        // points.
        m_TargetPositionArray = new Vector3[attackPositionGroup.childCount];
        for (int loop = 0; loop < m_TargetPositionArray.Length; loop++)
        {
            ref var targetPosition = ref m_TargetPositionArray[loop];
            targetPosition = attackPositionGroup.GetChild(loop).position;
        }
    }

    public void StartPoisonEggSpread(Vector3 position)
    {
        var gameObject = GetObject(poisonEggSpreadObject.name);
        var projectile = gameObject.GetComponent<DisappearProjectile>();
        projectile.Init(position, 0.0f, 0.0f, 0.0f, true, m_SpreadTime, false, false);
    }

    public void SetValues(int poisonCount, float poisonFlyTime, float poisonSpreadTime, float boundReduce)
    {
        m_TotalPoisonEggCount = poisonCount;
        m_PoisonEggFlyTime = poisonFlyTime;
        m_SpreadTime = poisonSpreadTime;
        m_BoundReduce = boundReduce;
    }

    private void StartPoisonEgg(Vector3 position, Vector3 targetPosition)
    {
        var gameObject = GetObject(poisonEggObject.name);
        var egg = gameObject.GetComponent<PoisonEgg>();
        egg.Init(position, targetPosition, m_PoisonEggFlyTime);
    }

    private void StartFirePoisonEgg(Vector3 position)
    {
        var gameObject = GetObject(firePoisonEggObject.name);
        gameObject.transform.position = position;
    }

    void DelayStartPoisonEgg()
    {
        // The offset lies within targetRadius in XY, and z comes from the target; with target
        // (2,1) and unit offset (0.5,-0.2), radius 3 gives (3.5,0.4).
        var targetRandomPosition = (Vector3)m_Target.position + (Vector3)Random.insideUnitCircle * targetRadius;
        // A zero-size Bounds skips clamping; when clamping happens, z is forced to 0.
        if (m_Bounds.size.x > 0 || m_Bounds.size.y > 0)
        {
            //タゲの外側を指し示さないよう、バウンド指定がある場合はバウンド内に位置を収める
            targetRandomPosition = new Vector3(Mathf.Clamp(targetRandomPosition.x, m_Bounds.min.x, m_Bounds.max.x), Mathf.Clamp(targetRandomPosition.y,m_Bounds.min.y, m_Bounds.max.y), 0.0f);
        }
        StartPoisonEgg(m_TargetPositionArray[m_IndexTargetPositionArray], targetRandomPosition);
        StartFirePoisonEgg(m_TargetPositionArray[m_IndexTargetPositionArray]);

        // The index wraps, so with 8 eggs and 5 points the launch points used are 0 to 4, then 0
        // to 2.
        m_IndexTargetPositionArray++;
        if (m_IndexTargetPositionArray >= m_TargetPositionArray.Length)
        {
            m_IndexTargetPositionArray = 0;
        }
    }

    public void StartPoisonEggs()
    {
        for (int loop = 0; loop < m_TotalPoisonEggCount; loop++)
        {
            // Invoke is called by method name, so renaming DelayStartPoisonEgg breaks it silently;
            // with 8 eggs at 0.25 s they fire from 0 to 1.75 s, and a count of zero schedules
            // nothing.
            Invoke("DelayStartPoisonEgg", loop * poisonEggStartInterval);
        }
    }

    public void Init(Transform targetTransform)
    {
        base.Init();

        //プレイヤーが攻撃可能エリア指定時はそのエリアをバウンドとして指定
        m_Bounds = SceneSingleton<StageManager>.Instance.playerAttackBounds;
        m_Bounds.Expand(-m_BoundReduce);

        m_Target = targetTransform;

        m_IndexTargetPositionArray = 0;
        // Swaps each slot with a randomly chosen slot, giving each round a new launch order.
        for (int loop = 0; loop < m_TargetPositionArray.Length; loop++)
        {
            int randIndex = Random.Range(0, m_TargetPositionArray.Length);
            Vector3 temp = m_TargetPositionArray[loop];
            m_TargetPositionArray[loop] = m_TargetPositionArray[randIndex];
            m_TargetPositionArray[randIndex] = temp;
        }
    }

    public void StartPoisonEggSmoke(Vector3 position)
    {
        var gameObject = GetObject(poisonEggSmokeObject.name);
        gameObject.transform.position = position;
    }

    private void OnDrawGizmosSelected()
    {
        // Draws only once Init has stored a non-empty bounds.
        if (m_Bounds.size.x > 0 || m_Bounds.size.y > 0)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube(m_Bounds.center, m_Bounds.size);
        }
    }
}
