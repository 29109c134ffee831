// Stand-in for ISN_Error (Stan's Assets iOS Native): an error from the native side, sent as "code|description".
public class ISN_Error
{
    private int _code;
    private string _description = string.Empty;

    // "code|description"; text without a numeric code is kept whole as the description, with code 0.
    public ISN_Error(string errorData)
    {
        if (string.IsNullOrEmpty(errorData))
        {
            return;
        }

        _description = errorData;
        string[] parts = errorData.Split('|');
        int code;
        if (parts.Length >= 2 && int.TryParse(parts[0], out code))
        {
            _code = code;
            _description = parts[1];
        }
    }

    public int Code
    {
        get
        {
            return _code;
        }
    }

    public string Description
    {
        get
        {
            return _description;
        }
    }
}
