/// <summary>
/// Stores one snapshot id that two identical setters write and a property or two getters read.
/// </summary>
public class SnapshotReference
{
    private string snapshotId;

    /// <summary>
    /// Stores any value, null or empty included, replacing the previous id.
    /// </summary>
    public void AssignSnapshotId(string sid)
    {
        this.snapshotId = sid;
    }

    public void SetId(string sid)
    {
        this.snapshotId = sid;
    }

    public string SnapshotId
    {
        get
        {
            return this.snapshotId;
        }
    }

    public string GetSnapshotId()
    {
        return this.snapshotId;
    }

    public string ReadSnapshotId()
    {
        return this.snapshotId;
    }
}
