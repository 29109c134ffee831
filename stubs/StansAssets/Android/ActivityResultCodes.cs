// Stand-in for AdroidActivityResultCodes and GP_GamesActivityResultCodes (Stan's Assets Android Native): Android activity result codes, with Android's and Google Play Games' numbers (the game casts raw ints to them).
public enum AdroidActivityResultCodes
{
    RESULT_OK = -1
}

public enum GP_GamesActivityResultCodes
{
    RESULT_OK = -1
}
