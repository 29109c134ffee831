/// <summary>
/// Holds one leaderboard reference that two identical private setters replace and that a property
/// or getter returns.
/// </summary>
public class LeaderboardHolder3
{
    private GPLeaderBoard leaderboard;

    /// <summary>
    /// Both setters just overwrite the reference, so the last call wins.
    /// </summary>
    private void AssignLeaderboard(GPLeaderBoard leaderboard)
    {
        this.leaderboard = leaderboard;
    }

    public GPLeaderBoard Leaderboard
    {
        get
        {
            return this.leaderboard;
        }
    }

    private void SetInfo(GPLeaderBoard leaderboard)
    {
        this.leaderboard = leaderboard;
    }

    public GPLeaderBoard GetLeaderboard()
    {
        return this.leaderboard;
    }
}
