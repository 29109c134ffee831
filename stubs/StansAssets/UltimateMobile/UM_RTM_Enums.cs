// Stand-in for UM_RTM_PackageType and UM_RTM_ParticipantStatus (Ultimate Mobile): real-time multiplayer enums.
// UM_RTM_PackageType is cast to GP_RTM_PackageType and GK_MatchSendDataMode, which keep the same order.
public enum UM_RTM_PackageType
{
    Reliable = 0,
    Unreliable = 1
}

// Same numbers as GP_RTM_ParticipantStatus (the game casts one to the other).
public enum UM_RTM_ParticipantStatus
{
    STATUS_UNRESPONSIVE = 6
}
