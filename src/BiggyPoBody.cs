using UnityEngine;

/// <summary>
/// Contact hitbox on a boss body part that damages the player on collision while the parent enemy
/// is alive.
/// </summary>
public class BiggyPoBody : MonoBehaviour
{
    /// <summary>
    /// The parent enemy is held per instance; the player field is static and shared by every
    /// BiggyPoBody.
    /// </summary>
    EnemyObject m_EnemyObject;
    static Player m_Player;

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (m_Player == null)
        {
            // Player is resolved lazily on the first collision, because the stage manager may not
            // be ready during Awake.
            m_Player = SceneSingleton<StageManager>.Instance.playerObject.GetComponent<Player>();
        }

        if (coll.gameObject.CompareTag("Player"))
        {
            if (!m_EnemyObject.IsDead())
            {
                m_Player.OnHit(new HitInfo(1000, transform.position, Vector3.zero, 10));
            }
        }
    }

    void Awake()
    {
        m_EnemyObject = GetComponentInParent<EnemyObject>();
    }
}
