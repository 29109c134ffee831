/// <summary>
/// Pairs a message token id with a byte payload, each readable through a property and an equivalent
/// getter.
/// </summary>
public class TokenPayload
{
    private int messageTokenId;

    private byte[] data;

    public int MessageTokenId
    {
        get
        {
            return this.messageTokenId;
        }
    }

    public int GetMessageTokenId()
    {
        return this.messageTokenId;
    }

    /// <summary>
    /// Data returns the stored array, not a copy.
    /// </summary>
    public byte[] Data
    {
        get
        {
            return this.data;
        }
    }

    public byte[] GetData()
    {
        return this.data;
    }
}
