/*
 * Runs a boss fight made of toadies already placed under littleToadiesParent plus toadies from a
 * continuous spawner. Awake caches the placed toadies and their start positions. Init puts them
 * back, idles them and sets up the spawner. WakeUp starts the placed toadies and begins spawning.
 * The stage is won through the spawner's all-dead callback, and the invincible flag is passed on
 * to both groups.
 */
using UnityEngine;

public class PascalSub : EnemyObject
{
    public Transform littleToadiesParent;
    public LittleToadieContinuousSpawner littleToadieSpawner;
    public BaseDoorController elevatorController;
    public float spawnLittleToadieMoveSpeed = 2.0f;

    /// <summary>
    /// Placed toadies in child order, cached once in Awake; index i matches the same index in the
    /// position array.
    /// </summary>
    private LittleToadie[] m_DepolyedToadieArray;
    private Vector3[] m_DepolyedToadiePositionArray;

    public override bool invincible
    {
        get
        {
            return base.invincible;
        }
        set
        {
            base.invincible = value;
            // Relies on the parent having the same number of children as when Awake sized the
            // cached array.
            for(int i = 0; i < littleToadiesParent.childCount; i++)
            {
                m_DepolyedToadieArray[i].invincible = value;
            }

            littleToadieSpawner.SetEveryToadieInvincible(value);
        }
    }

    protected override void Awake()
    {
        // Both arrays are filled once here, so every later Init can restore the starting layout
        // without searching the hierarchy again.
        m_DepolyedToadieArray = new LittleToadie[littleToadiesParent.childCount];
        m_DepolyedToadiePositionArray = new Vector3[littleToadiesParent.childCount];
        for(int i = 0; i < littleToadiesParent.childCount; i++)
        {
            m_DepolyedToadieArray[i] = littleToadiesParent.GetChild(i).GetComponent<LittleToadie>();
            m_DepolyedToadiePositionArray[i] = m_DepolyedToadieArray[i].transform.position;
        }
    }

    public override void Init()
    {
        // Player references are looked up only on the first Init and reused on later restarts.
        if (m_PlayerObject == null)
        {
            m_PlayerObject = StageManager.Instance.playerObject;
            m_Player = m_PlayerObject.GetComponent<Player>();
        }

        m_EnemyType = EnemyType.Main;

        // The HP bar is faded out, because victory for this boss comes from
        // OnLittleToadiesAllDead.
        StageManager.Instance.hpBar.SetAlpha(0.0f);

        littleToadieSpawner.Init();
        littleToadieSpawner.SetMoveSpeed(spawnLittleToadieMoveSpeed);
        littleToadieSpawner.OnLittleToadiesAllDead = OnLittleToadiesAllDead;

        // Each placed toadie is moved back to its cached position, re-enabled and left idle until
        // WakeUp.
        for(int i = 0; i < littleToadiesParent.childCount; i++)
        {
            m_DepolyedToadieArray[i].transform.position = m_DepolyedToadiePositionArray[i];
            m_DepolyedToadieArray[i].gameObject.SetActive(true);
            m_DepolyedToadieArray[i].SetStateIdleAndStop();
        }
    }

    public override void WakeUp()
    {
        for(int i = 0; i < m_DepolyedToadieArray.Length; i++)
        {
            m_DepolyedToadieArray[i].Init();
        }

        littleToadieSpawner.StartSpawn();
    }

    void OnLittleToadiesAllDead(HitInfo info)
    {
        // Ignores the all-dead event until the spawner reports that every spawn is complete, so
        // clearing the current group early does not end the stage.
        if (!littleToadieSpawner.IsAllSpawnComplete)
        {
            return;
        }

        StageManager.Instance.WinGame(isEnemyDieFadeInOut, info, transform);
        StartStageClearDialogue();
    }

    public override BaseDoorController GetElevatorController(BaseDoorController controller)
    {
        // Returns this boss's own elevator controller and ignores the argument.
        return elevatorController;
    }
}
