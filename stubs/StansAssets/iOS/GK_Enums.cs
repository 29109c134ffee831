// Stand-in for GK_MatchSendDataMode, GK_TimeSpan and GK_CollectionType (Stan's Assets iOS Native): Game Center enums.
// GK_MatchSendDataMode keeps UM_RTM_PackageType's order (the game casts one to the other).
public enum GK_MatchSendDataMode
{
    Reliable = 0,
    Unreliable = 1
}

public enum GK_TimeSpan
{
    TODAY = 0,
    WEEK = 1,
    ALL_TIME = 2
}

public enum GK_CollectionType
{
    GLOBAL = 0
}
