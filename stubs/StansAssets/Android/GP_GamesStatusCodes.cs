// Stand-in for GP_GamesStatusCodes (Stan's Assets Android Native): Google Play Games status codes, with Google's numbers.
public enum GP_GamesStatusCodes
{
    STATUS_OK = 0
}
