/// <summary>
/// Sends a package's bytes to all players in the GameCenter_RTM match, using reliable delivery.
/// </summary>
public class PackageSender {
    public static void send(BasePackage pack) {
        ISN_Singleton<GameCenter_RTM>.instance.SendDataToAll(pack.getBytes(), GK_MatchSendDataMode.Reliable);
    }
}
