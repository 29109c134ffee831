// Stand-in for AN_LicenseStatusCode and AN_LicenseErrorCode (Stan's Assets Android Native): Google Play licensing (LVL) answers, with LVL's numbers.
public enum AN_LicenseStatusCode
{
    LICENSED = 256,
    NOT_LICENSED = 561
}

public enum AN_LicenseErrorCode
{
    ERROR_NONE = 0
}
