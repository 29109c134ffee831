/*
 * Builds and walks a shuffled queue of boss stages for a boss rush. MakeBossRushList records the
 * rush id and, when asked, resets the level and run stats while capturing the stored best. It then
 * fills the queue with stages that are enabled for that rush and cleared at least once, and
 * shuffles it. GetNextBoss takes stages from the front and raises the level. When the queue is
 * empty it refills it without resetting the level, and it can save and submit a new high level.
 * The singleton is plain C#, created lazily and not tied to a scene.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BossRushManager
{
    #region Singleton
    /// <summary>
    /// The instance is created on the first Instance access; HasInstance checks for it without
    /// creating one.
    /// </summary>
    private static BossRushManager instance;

    public static BossRushManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BossRushManager();
            }

            return instance;
        }
    }

    public static bool HasInstance
    {
        get
        {
            return (instance != null);
        }
    }
    #endregion Singleton

    List<string> m_ShuffledStageList = new List<string>();

    string m_BossRushId;

    public string bossRushId
    {
        get
        {
            return m_BossRushId;
        }
    }

    public int currentLevel
    {
        get
        {
            return m_Level;
        }
        private set
        {
            m_Level = value;
        }
    }

    /// <summary>
    /// This is the stored best taken before the run, set only when resetLevel is true. High levels
    /// saved later in GetNextBoss do not change it.
    /// </summary>
    public int prevHighLevel { get; private set; }

    public int reviveCount { get; set; }
    public float clearTime { get; set; }
    public int bombsUsed { get; set; }
    public float moveDistance { get; set; }

    public bool isStartWithAd { get; set; }

    int m_Level;

    public bool MakeBossRushList(string bossRushId, bool resetLevel)
    {
        m_BossRushId = bossRushId;

        if (resetLevel == true)
        {
            // Any id other than BOSSRUSH1_ID reads the second rush's record.
            if (m_BossRushId == BossRushSelectState.BOSSRUSH1_ID)
            {
                prevHighLevel = Global.Instance.bossRushHighStage1;
            }
            else
            {
                prevHighLevel = Global.Instance.bossRushHighStage2;
            }

            m_Level = 0;

            reviveCount = 0;
            clearTime = 0;
            bombsUsed = 0;
            moveDistance = 0;
        }

        m_ShuffledStageList.Clear();

        foreach (KeyValuePair<string, StageInfo> pair in GameData.Instance.m_dicStage)
        {
            if ((m_BossRushId == BossRushSelectState.BOSSRUSH1_ID && pair.Value.isActiveInBossRush1) ||
                (m_BossRushId == BossRushSelectState.BOSSRUSH2_ID && pair.Value.isActiveInBossRush2))
            {
                // A stage qualifies only if it has been cleared at least once.
                if (Global.Instance.GetStageTotalClearCount(pair.Key) > 0)
                {
                    m_ShuffledStageList.Add(pair.Key);
                }
            }
        }

        // When no stage qualifies, the method returns false and leaves the list empty.
        if (m_ShuffledStageList.Count == 0)
        {
            Debug.LogError("m_ShuffledStageList is no have element");

            return false;
        }

        Utils.Shuffle<string>(m_ShuffledStageList);

        return true;
    }

    public string GetNextBoss(bool saveHighStageInfo)
    {
        //reset
        if (m_ShuffledStageList.Count == 0)
        {
            MakeBossRushList(m_BossRushId, false);
        }

        // The level rises before the record check, so the first call gives level 1, and the
        // compared value is the level of the boss being returned.
        m_Level++;

        string bossId = m_ShuffledStageList[0];
        m_ShuffledStageList.RemoveAt(0);

        // Each rush updates its own stored record only when the level beats it. The rush id
        // doubles as the leaderboard id.
        if (saveHighStageInfo == true)
        {
            if (m_BossRushId == BossRushSelectState.BOSSRUSH1_ID)
            {
                if (Global.Instance.bossRushHighStage1 < m_Level)
                {
                    Global.Instance.bossRushHighStage1 = m_Level;

                    Global.Instance.SaveResources();

                    if (NativeManager.Instance.IsGameServiceConnected())
                    {
                        NativeManager.Instance.SubmitScore(m_BossRushId, m_Level);
                    }
                }
            }
            else
            {
                if (Global.Instance.bossRushHighStage2 < m_Level)
                {
                    Global.Instance.bossRushHighStage2 = m_Level;

                    Global.Instance.SaveResources();

                    if (NativeManager.Instance.IsGameServiceConnected())
                    {
                        NativeManager.Instance.SubmitScore(m_BossRushId, m_Level);
                    }
                }
            }
        }

        return bossId;
    }
}
