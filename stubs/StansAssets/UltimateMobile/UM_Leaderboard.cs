// Stand-in for UM_Leaderboard (Ultimate Mobile): a cross-platform leaderboard; the game only names the type (none is ever loaded: not connected).
public class UM_Leaderboard
{
}
