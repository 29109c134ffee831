// Stand-in for GK_LeaderboardSet (Stan's Assets iOS Native): a Game Center leaderboard set; the game only names the type (none is ever loaded: not connected).
public class GK_LeaderboardSet
{
}
