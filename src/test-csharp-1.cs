/// <summary>
/// Groups small model and helper types for a real-time multiplayer layer. Most classes wrap private
/// fields and expose each one through a read-only property plus one or more getter methods that
/// return the same value, so all accessors of a field always agree. OperationResult records an
/// error and marks the operation as failed. MultiplayerRoom holds the room size, info bytes and
/// player list, and raises StateChanged when its state changes, moving to GAME_STARTED once an
/// update brings the player count up to the size. PacketReader decodes values from a byte array at
/// a moving cursor, and the remaining types lazily fetch the matchmaker and map a shared package
/// type onto each platform's send mode.
/// </summary>
public class ErrorDetails
{
    protected int code;
    protected string description;

    public int Code => code;

    public string Description => description;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetCode()
    {
        return code;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetDescription()
    {
        return description;
    }
}
public class OperationResult
{
    protected UM_Error LastError;

    /// <summary>
    /// A bool field defaults to false, so until something sets it to true, IsFailed, GetFailed and
    /// GetFailedFlag return true and IsSucceeded returns false.
    /// </summary>
    protected bool SuccessFlag;
    [System.Runtime.CompilerServices.SpecialName]
    public UM_Error GetLastError()
    {
        return LastError;
    }

    public UM_Error Error => LastError;
    [System.Runtime.CompilerServices.SpecialName]
    public bool GetFailed()
    {
        // Computed as the negation of SuccessFlag, so GetFailed and GetSucceeded always return
        // opposite values.
        return !SuccessFlag;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetSucceeded()
    {
        return SuccessFlag;
    }

    /// <summary>
    /// StoreError, SetError and AssignError all do the same thing: keep the error and clear the
    /// success flag. Passing null still marks the result as failed.
    /// </summary>
    public void StoreError(UM_Error e)
    {
        LastError = e;
        SuccessFlag = false;
    }

    public void SetError(UM_Error e)
    {
        LastError = e;
        SuccessFlag = false;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool GetFailedFlag()
    {
        return !SuccessFlag;
    }

    public void AssignError(UM_Error e)
    {
        LastError = e;
        SuccessFlag = false;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public UM_Error GetError()
    {
        return LastError;
    }

    public bool IsFailed => !SuccessFlag;

    public bool IsSucceeded => SuccessFlag;
}
/// <summary>
/// Every getter and the image property return the same texture field, so they can be used
/// interchangeably.
/// </summary>
public class TextureHolder
{
    private UnityEngine.Texture2D texture;
    [System.Runtime.CompilerServices.SpecialName]
    public UnityEngine.Texture2D GetTexture()
    {
        return texture;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public UnityEngine.Texture2D GetImageTexture()
    {
        return texture;
    }

    public UnityEngine.Texture2D image => texture;
    [System.Runtime.CompilerServices.SpecialName]
    public UnityEngine.Texture2D GetCachedTexture()
    {
        return texture;
    }
}
public class ImagePathHolder
{
    private string path;

    public string imagePath => path;
    [System.Runtime.CompilerServices.SpecialName]
    public string GetImagePath()
    {
        return path;
    }
}
public class DeviceInfo
{
    private string id;

    public string deviceId => id;
    [System.Runtime.CompilerServices.SpecialName]
    public string GetDeviceId()
    {
        return id;
    }
}
public class ConnectionInfo
{
    private string name;

    private string address;

    public string Address => address;
    [System.Runtime.CompilerServices.SpecialName]
    public string GetName()
    {
        return name;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetAddress()
    {
        return address;
    }

    public string Name => name;
    [System.Runtime.CompilerServices.SpecialName]
    public string ReadName()
    {
        return name;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string ReadAddress()
    {
        return address;
    }
}
public partial class MultiplayerRoom
{
    private int roomSize;

    private byte[] roomInfo;

    private MNT_RoomState state;

    private System.Collections.Generic.List<MNT_PlayerTemplate> players;

    /// <summary>
    /// Starting with an empty delegate lets Invoke run without a null check, and handlers added
    /// with += run after it.
    /// </summary>
    public System.Action<MNT_RoomState> StateChanged = delegate { };
    [System.Runtime.CompilerServices.SpecialName]
    public MNT_RoomState GetState()
    {
        return state;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetState(MNT_RoomState value)
    {
        // Setting the current value again changes nothing and raises no StateChanged event, so
        // subscribers see only real transitions.
        if (state != value)
        {
            state = value;
            StateChanged.Invoke(state);
        }
    }

    /// <summary>
    /// Follows the same rule as SetState: the event fires only when the value differs, and it
    /// receives the new state.
    /// </summary>
    public MNT_RoomState State
    {
        get
        {
            return state;
        }

        set
        {
            if (state != value)
            {
                state = value;
                StateChanged.Invoke(state);
            }
        }
    }

    /// <summary>
    /// Compares the player count with size, which is roomSize. For example, with size 4 and an
    /// update carrying 4 players, the room becomes GAME_STARTED. Any other count leaves the state
    /// as it is, and nothing here moves it back from GAME_STARTED.
    /// </summary>
    private void UpdateState()
    {
        if (players.Count == size)
        {
            State = MNT_RoomState.GAME_STARTED;
        }
    }

    /// <summary>
    /// The list field is null until UpdateRoom or ApplyRoomUpdate assigns it, so adding first
    /// throws NullReferenceException. Adding a player does not re-run UpdateState, so reaching the
    /// size here alone does not start the game.
    /// </summary>
    public void AppendPlayer(MNT_PlayerTemplate player)
    {
        players.Add(player);
    }

    public byte[] info => roomInfo;

    /// <summary>
    /// Keeps the caller's list reference rather than a copy, so later changes the caller makes to
    /// that list show up in Players. UpdateState runs last so that it sees the new size and players
    /// together.
    /// </summary>
    public void UpdateRoom(int size, byte[] info, System.Collections.Generic.List<MNT_PlayerTemplate> updatedPlayers)
    {
        roomSize = size;

        roomInfo = info;

        players = updatedPlayers;

        UpdateState();
    }

    public void AddPlayer(MNT_PlayerTemplate player)
    {
        players.Add(player);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public byte[] GetRoomInfo()
    {
        return roomInfo;
    }

    /// <summary>
    /// Removal is by id, not by reference, so a different object with the same id is removed too. A
    /// null player throws when its id is read.
    /// </summary>
    public void DropPlayer(MNT_PlayerTemplate player)
    {
        RemovePlayerById(player.id);
    }

    public System.Collections.Generic.List<MNT_PlayerTemplate> Players => players;

    public int size => roomSize;

    /// <summary>
    /// Does exactly what UpdateRoom does, including the state check at the end.
    /// </summary>
    public void ApplyRoomUpdate(int size, byte[] info, System.Collections.Generic.List<MNT_PlayerTemplate> updatedPlayers)
    {
        roomSize = size;

        roomInfo = info;

        players = updatedPlayers;

        UpdateState();
    }
    [System.Runtime.CompilerServices.SpecialName]
    public byte[] GetRoomData()
    {
        return roomInfo;
    }

    public void InsertPlayer(MNT_PlayerTemplate player)
    {
        players.Add(player);
    }

    public void RemovePlayer(MNT_PlayerTemplate player)
    {
        RemovePlayerById(player.id);
    }

    /// <summary>
    /// RemoveAll drops every entry whose id matches, so duplicates all go, and an unknown id leaves
    /// the list unchanged.
    /// </summary>
    private void RemovePlayerById(string playerId)
    {
        players.RemoveAll(p => p.id == playerId);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.List<MNT_PlayerTemplate> GetPlayers()
    {
        return players;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int GetSize()
    {
        return roomSize;
    }
}
/// <summary>
/// Each read decodes the bytes at Position and then advances it by the value's width: 1 for byte
/// and bool, 2 for short, 4 for int and float, 8 for long. BitConverter uses the machine's byte
/// order.
/// </summary>
public class PacketReader
{
    private byte[] data;

    /// <summary>
    /// Public so callers can seek or skip. If a read runs past the end of the array it throws
    /// before Position is advanced, so the cursor stays where it was.
    /// </summary>
    public int Position;

    /// <summary>
    /// The length is a count of bytes, not characters. For example, "é" takes 2 UTF-8 bytes, so
    /// length 2 yields a one-character string. A length of 0 returns an empty string without moving
    /// the cursor, and a negative length throws when the array is allocated.
    /// </summary>
    public string ReadUtf8String(int length)
    {
        byte[] value = new byte[length];

        System.Buffer.BlockCopy(data, Position, value, 0, length);

        Position += length;

        return System.Text.Encoding.UTF8.GetString(value);
    }

    /// <summary>
    /// BitConverter.ToBoolean returns true for any nonzero byte, not only 1.
    /// </summary>
    public bool ReadBool()
    {
        bool num = System.BitConverter.ToBoolean(data, Position);

        Position++;

        return num;
    }

    public long ReadLong()
    {
        long num = System.BitConverter.ToInt64(data, Position);

        Position += 8;

        return num;
    }

    /// <summary>
    /// Decodes exactly as ReadUtf8String does; the two can be used interchangeably.
    /// </summary>
    public string ReadString(int length)
    {
        byte[] value = new byte[length];

        System.Buffer.BlockCopy(data, Position, value, 0, length);

        Position += length;

        return System.Text.Encoding.UTF8.GetString(value);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public long ReadInt64()
    {
        long num = System.BitConverter.ToInt64(data, Position);

        Position += 8;

        return num;
    }

    public int ReadInt()
    {
        int num = System.BitConverter.ToInt32(data, Position);

        Position += 4;

        return num;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool ReadBoolean()
    {
        bool num = System.BitConverter.ToBoolean(data, Position);

        Position++;

        return num;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public byte ReadSingleByte()
    {
        // Reads the raw byte directly through the indexer, which throws IndexOutOfRangeException
        // at the end of the buffer.
        byte num = data[Position];

        Position++;

        return num;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int ReadInt32()
    {
        int num = System.BitConverter.ToInt32(data, Position);

        Position += 4;

        return num;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public float ReadSingle()
    {
        float num = System.BitConverter.ToSingle(data, Position);

        Position += 4;

        return num;
    }

    public short ReadShort()
    {
        short num = System.BitConverter.ToInt16(data, Position);

        Position += 2;

        return num;
    }

    public float ReadFloat()
    {
        float num = System.BitConverter.ToSingle(data, Position);

        Position += 4;

        return num;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public short ReadInt16()
    {
        short num = System.BitConverter.ToInt16(data, Position);

        Position += 2;

        return num;
    }

    /// <summary>
    /// Returns the backing array itself, so writing to it changes what later reads return.
    /// </summary>
    public byte[] buffer => data;
    [System.Runtime.CompilerServices.SpecialName]
    public byte[] GetBuffer()
    {
        return data;
    }


    public byte ReadByte()
    {
        byte num = data[Position];

        Position++;

        return num;
    }

    public long ReadLongValue()
    {
        long num = System.BitConverter.ToInt64(data, Position);

        Position += 8;

        return num;
    }

    public bool ReadBoolValue()
    {
        bool num = System.BitConverter.ToBoolean(data, Position);

        Position++;

        return num;
    }

    public int ReadIntValue()
    {
        int num = System.BitConverter.ToInt32(data, Position);

        Position += 4;

        return num;
    }

    public float ReadFloatValue()
    {
        float num = System.BitConverter.ToSingle(data, Position);

        Position += 4;

        return num;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public byte[] GetBufferData()
    {
        return data;
    }
}
public static partial class MatchmakerProvider
{
    private static iRTM_Matchmaker matchmaker;

    public static iRTM_Matchmaker Matchmaker
    {
        get
        {
            // Taken on first access from RTM, which builds the platform's matchmaker once for the
            // session.
            if (matchmaker == null)
            {
                matchmaker = RTM.Matchmaker;
            }

            // If RTM.Matchmaker returns null, the field stays null and the lookup is tried again
            // on the next access.
            return matchmaker;
        }
    }
}
public static class PackageTypeExtensions
{
    /// <summary>
    /// Any value other than Reliable or Unreliable falls to default and maps to Reliable, so
    /// unmatched types are sent reliably.
    /// </summary>
    public static GP_RTM_PackageType GetGPPackageType(this UM_RTM_PackageType type)
    {
        switch (type)
        {
            default:
                return GP_RTM_PackageType.Reliable;
            case UM_RTM_PackageType.Reliable:
                return GP_RTM_PackageType.Reliable;
            case UM_RTM_PackageType.Unreliable:
                return GP_RTM_PackageType.Unreliable;
        }
    }

    /// <summary>
    /// Uses the same mapping for the GameKit send mode, with the same Reliable fallback.
    /// </summary>
    public static GK_MatchSendDataMode GetGKPackageType(this UM_RTM_PackageType type)
    {
        switch (type)
        {
            default:
                return GK_MatchSendDataMode.Reliable;
            case UM_RTM_PackageType.Reliable:
                return GK_MatchSendDataMode.Reliable;
            case UM_RTM_PackageType.Unreliable:
                return GK_MatchSendDataMode.Unreliable;
        }
    }
}
public class RoomMessage
{
    private string id;

    private string senderId;

    [System.Runtime.CompilerServices.SpecialName]
    public string GetSenderId()
    {
        return senderId;
    }
    public string Id => id;

    public string SenderId => senderId;
    [System.Runtime.CompilerServices.SpecialName]
    public string GetMessageId()
    {
        return id;
    }
}
/// <summary>
/// Exposes id, name and status through matching properties and getters. The platform-specific
/// participant fields are held alongside them.
/// </summary>
public class RoomParticipant
{
    private string id;

    public string Name => name;

    public string Id => id;

    private string name;

    [System.Runtime.CompilerServices.SpecialName]
    public UM_RTM_ParticipantStatus GetStatus()
    {
        return status;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetParticipantId()
    {
        return id;
    }

    public UM_RTM_ParticipantStatus Status => status;
    [System.Runtime.CompilerServices.SpecialName]
    public string GetParticipantName()
    {
        return name;
    }

    private UM_RTM_ParticipantStatus status;

    private GP_Participant googleParticipant;

    private GK_Player gameCenterPlayer;
}
/// <summary>
/// Both accessors return the same list instance, so changes made through either one are visible to
/// every holder of it.
/// </summary>
public class ParticipantList
{
    private System.Collections.Generic.List<UM_RTM_Participant> participants;

    public System.Collections.Generic.List<UM_RTM_Participant> Participants => participants;
    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.List<UM_RTM_Participant> GetParticipants()
    {
        return participants;
    }
}
