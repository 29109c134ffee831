/// <summary>
/// Holds a games status code and a message derived from it. Three private setters each store the
/// code and then set the message to the code's enum name, so the two always change together.
/// Success means the code equals STATUS_OK, and every failure check negates that. Most public
/// properties and getters funnel through Response, Message or IsSucceeded to reach the two fields.
/// </summary>
public class StatusResponse
{
    private GP_GamesStatusCodes responseCode;

    /// <summary>
    /// Null until a setter runs; afterwards the enum name, or the number for a value without a
    /// named member.
    /// </summary>
    private string messageText;

    private void AssignCode(GP_GamesStatusCodes code)
    {
        this.responseCode = code;
        // Set after the code so the text always matches the stored value.
        this.messageText = this.responseCode.ToString();
    }

    private void SetCode(GP_GamesStatusCodes code)
    {
        this.responseCode = code;
        this.messageText = this.responseCode.ToString();
    }

    public GP_GamesStatusCodes response
    {
        get
        {
            return this.Response;
        }
    }

    public bool IsOk()
    {
        return this.responseCode == GP_GamesStatusCodes.STATUS_OK;
    }

    public string message
    {
        get
        {
            return this.Message;
        }
    }

    public string Message
    {
        get
        {
            return this.messageText;
        }
    }

    public bool GetIsFailed()
    {
        return this.IsFailed;
    }

    public GP_GamesStatusCodes GetResponseCode()
    {
        return this.responseCode;
    }

    public bool isFailure
    {
        get
        {
            return this.IsFailed;
        }
    }

    public bool IsFailed
    {
        get
        {
            return !this.IsSucceeded;
        }
    }

    public string GetMessage()
    {
        return this.Message;
    }

    public bool isSuccess
    {
        get
        {
            return this.IsSucceeded;
        }
    }

    public GP_GamesStatusCodes FetchResponse()
    {
        return this.Response;
    }

    public bool CheckSucceededFlag()
    {
        return this.IsSucceeded;
    }

    public bool CheckSucceeded()
    {
        return this.IsSucceeded;
    }

    public GP_GamesStatusCodes Response
    {
        get
        {
            return this.responseCode;
        }
    }

    public bool IsNotSucceeded()
    {
        return !this.IsSucceeded;
    }

    /// <summary>
    /// The one place success is decided; IsFailed, isSuccess and the Check methods all read it.
    /// </summary>
    public bool IsSucceeded
    {
        get
        {
            return this.responseCode == GP_GamesStatusCodes.STATUS_OK;
        }
    }

    public string GetMessageText()
    {
        return this.messageText;
    }

    private void ApplyCode(GP_GamesStatusCodes code)
    {
        this.responseCode = code;
        this.messageText = this.responseCode.ToString();
    }

    public GP_GamesStatusCodes ReadResponse()
    {
        return this.Response;
    }
}
