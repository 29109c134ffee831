// Stand-in for AN_PlusShareResult (Stan's Assets Android Native): the result of a Google+ share; only the success flag.
public class AN_PlusShareResult : AN_Result
{
    public AN_PlusShareResult(bool IsResultSucceeded) : base(IsResultSucceeded)
    {
    }
}
