// Stand-in for GK_Invite (Stan's Assets iOS Native): an invitation to a Game Center match; plain data.
public class GK_Invite
{
    private string _id;
    private GK_Player _sender;

    public string Id
    {
        get
        {
            return _id;
        }
    }

    public GK_Player Sender
    {
        get
        {
            return _sender;
        }
    }
}
