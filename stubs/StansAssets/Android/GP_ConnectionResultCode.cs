// Stand-in for GP_ConnectionResultCode (Stan's Assets Android Native): Google Play services connection results, with Google's numbers.
public enum GP_ConnectionResultCode
{
    RESULT_OK = 0
}
