/// <summary>
/// Read-only record of one participant's result, holding participant id, result, placing and
/// version code, each available as both a property and a Get method that return the same field.
/// </summary>
public class ParticipantResultInfo
{
    /// <summary>
    /// No range is enforced here; an unset value reads as 0.
    /// </summary>
    private int placing;

    private GP_TBM_ParticipantResult result;

    /// <summary>
    /// Plain integer returned as stored; nothing here compares or increments it.
    /// </summary>
    private int versionCode;

    private string participantId;


    public GP_TBM_ParticipantResult GetResult()
    {
        return this.result;
    }

    public int GetVersionCode()
    {
        return this.versionCode;
    }

    public int Placing
    {
        get
        {
            return this.placing;
        }
    }

    public GP_TBM_ParticipantResult Result
    {
        get
        {
            return this.result;
        }
    }

    public string ParticipantId
    {
        get
        {
            return this.participantId;
        }
    }

    public int GetPlacing()
    {
        return this.placing;
    }

    public string GetParticipantId()
    {
        return this.participantId;
    }

    public int VersionCode
    {
        get
        {
            return this.versionCode;
        }
    }
}
