/// <summary>
/// Pairs a message token id with a byte payload, both read-only through properties and equivalent
/// getters.
/// </summary>
public class SignedTokenPayload
{
    private int messageTokenId;

    private byte[] data;

    public int GetMessageTokenIdValue()
    {
        return this.messageTokenId;
    }

    public int MessageTokenId
    {
        get
        {
            return this.messageTokenId;
        }
    }

    /// <summary>
    /// Returns the stored array itself, so callers can change its contents.
    /// </summary>
    public byte[] Data
    {
        get
        {
            return this.data;
        }
    }

    public byte[] GetDataBytes()
    {
        return this.data;
    }

    public int ReadMessageTokenId()
    {
        return this.messageTokenId;
    }
}
