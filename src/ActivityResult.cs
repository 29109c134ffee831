/// <summary>
/// Wraps a single games activity result code and exposes it through several equivalent accessors;
/// success means the code equals RESULT_OK, and every failure check is just the negation of that
/// test.
/// </summary>
public class ActivityResult
{
    private GP_GamesActivityResultCodes resultCode;

    public bool isFailure
    {
        get
        {
            // Any code other than RESULT_OK counts as failure.
            return !this.isSuccess;
        }
    }

    public bool isSuccess
    {
        get
        {
            return this.resultCode == GP_GamesActivityResultCodes.RESULT_OK;
        }
    }

    public GP_GamesActivityResultCodes GetResultCode()
    {
        return this.resultCode;
    }

    public bool IsResultOk()
    {
        return this.resultCode == GP_GamesActivityResultCodes.RESULT_OK;
    }

    public bool IsNotSuccess()
    {
        return !this.isSuccess;
    }

    public GP_GamesActivityResultCodes code
    {
        get
        {
            return this.resultCode;
        }
    }

    public GP_GamesActivityResultCodes GetCode()
    {
        return this.resultCode;
    }
}
