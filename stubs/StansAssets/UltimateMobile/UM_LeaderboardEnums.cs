// Stand-in for UM_CollectionType and UM_TimeSpan (Ultimate Mobile): cross-platform leaderboard collections and time spans.
public enum UM_CollectionType
{
    GLOBAL = 0,
    SOCIAL = 1
}

public enum UM_TimeSpan
{
    TODAY = 0,
    WEEK = 1,
    ALL_TIME = 2
}
