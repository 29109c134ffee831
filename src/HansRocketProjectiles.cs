/*
 * Spawns pooled rocket bullets, one at each start transform with the angle at the same index. Each
 * bullet gets a reference to this spawner. Each time ArrivedtoGoal is called, a replacement bullet
 * continues from the arriving bullet's current position and angle. The chain keeps going until
 * StopFire clears the live flag. Init, if used, should run before StartFire so the bullets receive
 * its smooth time and move distance.
 */
using UnityEngine;

public class HansRocketProjectiles : MonoBehaviour
{
    public ObjectPool objectPool;
    public GameObject nameObject;
    public Transform[] startPositionArray;
    /// <summary>
    /// Paired by index with startPositionArray; OnValidate only logs a length mismatch and does not
    /// stop it.
    /// </summary>
    public float[] startAngleArray;
    bool m_IsLive;
    float m_SmoothTime = 0.5f;
    float m_MoveDistance = 2f;

    private void OnValidate()
    {
        if (startPositionArray.Length != startAngleArray.Length)
        {
            Debug.LogError("startPositionArray.Length != startAngleArray.Length");
        }
    }

    public void StopFire()
    {
        m_IsLive = false;
    }

    public void StartFire()
    {
        m_IsLive = true;
        for (int i = 0; i < startPositionArray.Length; i++)
        {
            // The pool is looked up by the prefab object's name, so pooled copies share that key.
            GameObject gameObject = objectPool.GetObjectForType(nameObject.name);
            HansRocketBullet hansRocketBullet = gameObject.GetComponent<HansRocketBullet>();
            hansRocketBullet.Init(this, startPositionArray[i].position, startAngleArray[i], m_SmoothTime, m_MoveDistance);
        }
    }

    public void Init(float smoothTime, float moveDistance)
    {
        m_SmoothTime = smoothTime;
        m_MoveDistance = moveDistance;
    }

    /// <summary>
    /// While live, each call spawns exactly one replacement. After StopFire, calls spawn nothing,
    /// so every chain ends at its current bullet.
    /// </summary>
    public void ArrivedtoGoal(HansRocketBullet hansRocketBullet)
    {
        if (!m_IsLive)
        {
            return;
        }
        GameObject gameObject = objectPool.GetObjectForType(nameObject.name);
        HansRocketBullet newHansRocketBullet = gameObject.GetComponent<HansRocketBullet>();
        newHansRocketBullet.Init(this, hansRocketBullet.transform.position, hansRocketBullet.angle, m_SmoothTime, m_MoveDistance);
    }
}
