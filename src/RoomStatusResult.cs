/// <summary>
/// Pairs a games status code with a room id; the public fields are also exposed read-only through
/// properties and getters.
/// </summary>
public class RoomStatusResult
{
    public GP_GamesStatusCodes statusCode;

    /// <summary>
    /// Writable directly; roomId reflects it.
    /// </summary>
    public string roomId2;

    public GP_GamesStatusCodes status
    {
        get
        {
            return this.statusCode;
        }
    }

    public string roomId
    {
        get
        {
            return this.roomId2;
        }
    }

    public GP_GamesStatusCodes GetStatusCode()
    {
        return this.statusCode;
    }

    public string GetRoomId()
    {
        return this.roomId2;
    }
}
