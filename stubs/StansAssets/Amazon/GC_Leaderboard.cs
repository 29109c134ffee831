// Stand-in for GC_Leaderboard (Stan's Assets Amazon Native, GameCircle): an Amazon GameCircle leaderboard; plain data.
public class GC_Leaderboard
{
    private string _identifier;

    public string Identifier
    {
        get
        {
            return _identifier;
        }
    }
}
