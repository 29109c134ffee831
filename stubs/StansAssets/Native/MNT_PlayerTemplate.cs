// Stand-in for MNT_PlayerTemplate (Stan's Assets multiplayer templates): a player of a multiplayer room; plain data.
public class MNT_PlayerTemplate
{
    private string _id;

    public string id
    {
        get
        {
            return _id;
        }
    }
}
