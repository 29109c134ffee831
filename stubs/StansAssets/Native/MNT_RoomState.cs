// Stand-in for MNT_RoomState (Stan's Assets multiplayer templates): the state of a multiplayer room; a new room (the default value) waits for players.
public enum MNT_RoomState
{
    GAME_STARTED = 1
}
