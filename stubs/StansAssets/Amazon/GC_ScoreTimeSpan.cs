// Stand-in for GC_ScoreTimeSpan (Stan's Assets Amazon Native, GameCircle): leaderboard time spans.
public enum GC_ScoreTimeSpan
{
    TODAY = 0,
    WEEK = 1,
    ALL_TIME = 2
}
