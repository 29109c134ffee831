// Stand-in for GP_RTM_PackageType, GP_RTM_RoomStatus and GP_RTM_ParticipantStatus (Stan's Assets Android Native): Google Play Games real-time multiplayer enums, with Google's numbers.
// GP_RTM_PackageType keeps UM_RTM_PackageType's order (the game casts one to the other).
public enum GP_RTM_PackageType
{
    Reliable = 0,
    Unreliable = 1
}

public enum GP_RTM_RoomStatus
{
}

// Same numbers as UM_RTM_ParticipantStatus (the game casts one to the other).
public enum GP_RTM_ParticipantStatus
{
}
