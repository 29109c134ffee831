// Stand-in for AN_Result (Stan's Assets Android Native): the base of the Android results; only a success flag.
public class AN_Result
{
    public AN_Result(bool IsResultSucceeded)
    {
    }
}
