// Stand-in for GP_Participant (Stan's Assets Android Native): a player in a Google Play Games room; plain data, no photos are ever downloaded.
using UnityEngine;

public class GP_Participant
{
    private string _id;
    private string _playerId;
    private string _displayName;
    private GP_RTM_ParticipantStatus _status;

    public string id
    {
        get
        {
            return _id;
        }
    }

    public string playerId
    {
        get
        {
            return _playerId;
        }
    }

    public string DisplayName
    {
        get
        {
            return _displayName;
        }
    }

    public GP_RTM_ParticipantStatus Status
    {
        get
        {
            return _status;
        }
    }

    public Texture2D SmallPhoto
    {
        get
        {
            return null;
        }
    }

    public Texture2D BigPhoto
    {
        get
        {
            return null;
        }
    }
}
