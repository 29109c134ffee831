/// <summary>
/// Keeps a token both as a string and as a byte array in separate private fields. Its properties
/// and methods only return these fields and do no conversion between the two forms.
/// </summary>
public class ProductTokenHolder
{
    private string _TokenString;
    private byte[] _TokenBytes;

    public string tokenString
    {
        get{ return _TokenString; }
    }

    public string GetTokenString()
    {
        return _TokenString;
    }

    public byte[] tokenBytes
    {
        get { return _TokenBytes; }
    }

    public byte[] GetTokenBytes()
    {
        return _TokenBytes;
    }

    public string ReadTokenString()
    {
        return _TokenString;
    }

    public string ReadTokenText()
    {
        return _TokenString;
    }

    public byte[] ReadTokenBytes()
    {
        return _TokenBytes;
    }
}
