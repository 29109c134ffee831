/*
 * Holds a single UM_Leaderboard reference and exposes it through both a read-only property and a
 * getter method. It is null until Setinfo or SetLeaderboard assigns it.
 */
using UnityEngine;
using SA.Foundation.Templates;
using SA.Foundation.Utility;
using SA.Foundation.Async;


public class LeaderboardHolder2  {
    
    private UM_Leaderboard m_leaderboard;

    /// <summary>
    /// Setinfo and SetLeaderboard make the same assignment. Neither has an access modifier, so both
    /// are private.
    /// </summary>
    void Setinfo(UM_Leaderboard leaderboard) {
        m_leaderboard = leaderboard;
    }

    public UM_Leaderboard Leaderboard {
        get {
            return m_leaderboard;
        }
    }

    void SetLeaderboard(UM_Leaderboard leaderboard) {
        m_leaderboard = leaderboard;
    }

    public UM_Leaderboard GetLeaderboard() {
        return m_leaderboard;
    }
}
