// Stand-in for WP8PurchaseCodes and WP8ConsumeCodes (Stan's Assets WP8 Native): Windows Phone store answers.
public enum WP8PurchaseCodes
{
    OK = 0
}

public enum WP8ConsumeCodes
{
    SUCCEED = 0
}
