// Stand-in for GK_RTM_Match (Stan's Assets iOS Native): a Game Center real-time match; plain data, its player list starts empty.
using System.Collections.Generic;

public class GK_RTM_Match
{
    private List<GK_Player> _players = new List<GK_Player>();

    public List<GK_Player> Players
    {
        get
        {
            return _players;
        }
    }
}
