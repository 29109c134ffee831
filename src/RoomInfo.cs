/*
 * Plain room record whose participant list grows through two identical append methods.
 */
using System.Collections.Generic;

public class RoomInfo
{
    public string id;
    public string label;
    public GP_RTM_RoomStatus status;
    public long timestamp;
    public List<GP_Participant> participants;

    /// <summary>
    /// participants must be assigned first, or Add throws NullReferenceException.
    /// </summary>
    public void AddParticipant(GP_Participant p)
    {
        participants.Add(p);
    }

    public void AppendParticipant(GP_Participant p)
    {
        participants.Add(p);
    }
}
