// Stand-in for GPGameRequestType (Stan's Assets Android Native): kinds of Google Play Games requests, with Google's numbers.
public enum GPGameRequestType
{
}
