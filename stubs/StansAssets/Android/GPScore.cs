// Stand-in for GPScore (Stan's Assets Android Native): a Google Play Games leaderboard score; the game only names the type (no score is ever loaded: not connected).
public class GPScore
{
}
