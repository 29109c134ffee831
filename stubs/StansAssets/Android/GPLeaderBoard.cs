// Stand-in for GPLeaderBoard (Stan's Assets Android Native): a Google Play Games leaderboard; the game only names the type (no leaderboard is ever loaded: not connected).
public class GPLeaderBoard
{
}
