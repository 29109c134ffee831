// Stand-in for GP_Invite (Stan's Assets Android Native): an invitation to a Google Play Games match; plain data.
public class GP_Invite
{
    public string _Id = string.Empty;
    public GP_Participant _Sender;
}
