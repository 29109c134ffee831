// Stand-in for GPBoardTimeSpan and GPCollectionType (Stan's Assets Android Native): Google Play Games leaderboard time spans and collections, with Google's numbers.
public enum GPBoardTimeSpan
{
    TODAY = 0,
    WEEK = 1,
    ALL_TIME = 2
}

public enum GPCollectionType
{
    PUBLIC = 0,
    FRIENDS = 1
}
