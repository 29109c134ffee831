/// <summary>
/// Holds a connection result code; every success check compares it with RESULT_OK.
/// </summary>
public class ConnectionResult
{
    public GP_ConnectionResultCode code;

    /// <summary>
    /// The success checks ignore this flag; only code decides them.
    /// </summary>
    public bool successFlag;

    public bool CheckSuccess()
    {
        return this.code == GP_ConnectionResultCode.RESULT_OK;
    }

    public bool IsSuccess
    {
        get
        {
            return this.code == GP_ConnectionResultCode.RESULT_OK;
        }
    }

    public bool VerifySuccess()
    {
        return this.code == GP_ConnectionResultCode.RESULT_OK;
    }
}
