// Stand-in for GooglePlayResult (Stan's Assets Android Native): the base of the Google Play Games results; holds the status code, success when it is STATUS_OK.
using System;

public class GooglePlayResult
{
    protected GP_GamesStatusCodes _response;
    protected string _message = string.Empty;

    // The native side sends the status code as a decimal string.
    public GooglePlayResult(string code)
    {
        SetCode((GP_GamesStatusCodes)Convert.ToInt32(code));
    }

    private void SetCode(GP_GamesStatusCodes code)
    {
        _response = code;
        _message = code.ToString();
    }

    public GP_GamesStatusCodes Response
    {
        get
        {
            return _response;
        }
    }

    public string Message
    {
        get
        {
            return _message;
        }
    }

    public bool IsSucceeded
    {
        get
        {
            return _response == GP_GamesStatusCodes.STATUS_OK;
        }
    }
}
