// Stand-in for GP_RTM_Room (Stan's Assets Android Native): a Google Play Games real-time room; plain data, its participant list starts empty.
using System.Collections.Generic;

public class GP_RTM_Room
{
    public List<GP_Participant> _Participants = new List<GP_Participant>();
}
