/*
 * Holds the state of one boss rush run: a queue of bosses still to fight, the current level, and
 * run statistics exposed as properties. GetNextBoss pops bosses from the front of the queue; when
 * the queue is empty it refills it with MakeBossRushList, advances the level and, if asked,
 * records a new best level for two ranked modes and submits it as a score.
 */
using System.Collections.Generic;

public partial class BossRushManager
{
    private static BossRushManager _instance;
    private string _name;
    private List<string> _bossRushMonsterList = new List<string>();
    private int _currentLevel;
    private int _prevHighLevel;
    private int _clearCount;
    private int _bombsUsed;
    private float _clearTime;
    private float _moveDistance;
    private bool _isStartWithAd;


    public static BossRushManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BossRushManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Lets callers check for run state without creating the singleton as Instance would.
    /// </summary>
    public static bool HasInstance
    {
        get { return _instance != null; }
    }

    public float clearTime
    {
        get { return _clearTime; }
        set { _clearTime = value; }
    }

    public string bossRushId
    {
        get { return _name; }
    }

    public int reviveCount
    {
        get { return _clearCount; }
        set { _clearCount = value; }
    }

    public int bombsUsed
    {
        get { return _bombsUsed; }
        set { _bombsUsed = value; }
    }

    public float moveDistance
    {
        get { return _moveDistance; }
        set { _moveDistance = value; }
    }
    public bool isStartWithAd
    {
        get { return _isStartWithAd; }
        set { _isStartWithAd = value; }
    }

    public string GetNextBoss(bool saveHighStageInfo)
    {
        // Each refill counts as one level, so a level is one full pass through the boss list.
        if (_bossRushMonsterList.Count == 0)
        {
            // The list must be non-empty after this call, because index 0 is read below.
            MakeBossRushList(_name, false);
            _currentLevel++;
            if (saveHighStageInfo == true)
            {
                // Only BossRush4 and BossRush5 keep best levels, in bossRushHighStage1 and
                // bossRushHighStage2; e.g. reaching level 4 with a stored best of 3 saves 4 and
                // submits it under the run's name.
                if (_name == "BossRush4")
                {
                    if (Global.Instance.bossRushHighStage1 < _currentLevel)
                    {
                        Global.Instance.bossRushHighStage1 = _currentLevel;
                        Global.Instance.SaveResources();
                        if (NativeManager.Instance.IsGameServiceConnected()) {
                            NativeManager.Instance.SubmitScore(_name, _currentLevel);
                        }
                    }
                }
                else if (_name == "BossRush5")
                {
                    if (Global.Instance.bossRushHighStage2 < _currentLevel)
                    {
                        Global.Instance.bossRushHighStage2 = _currentLevel;
                        Global.Instance.SaveResources();
                        if (NativeManager.Instance.IsGameServiceConnected()) {
                            NativeManager.Instance.SubmitScore(_name, _currentLevel);
                        }
                    }
                }
            }

        }

        var nextBoss = _bossRushMonsterList[0];
        // Taking from index 0 serves bosses in list order.
        _bossRushMonsterList.RemoveAt(0);
        return nextBoss;
    }

    public int currentLevel
    {
        get { return _currentLevel; }
        // Outside code can only read the level.
        private set { _currentLevel = value; }
    }

    public int prevHighLevel
    {
        get { return _prevHighLevel; }
    }
}
