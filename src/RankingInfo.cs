using System.Collections.Generic;

/// <summary>
/// A leaderboard answer, passed to NativeManager.ActionRankingListLoaded: whether the load
/// succeeded, the player's own entry and the listed rankers in rank order.
/// </summary>
public class RankingInfo
{
    public bool isSucceed;
    public ScoreInfo myRankData = new ScoreInfo();
    public List<ScoreInfo> rankers = new List<ScoreInfo>();
}
