/// <summary>
/// Hands out increasing banner ids from a static counter; the first read returns 1.
/// </summary>
public class GADBannerIdFactory {

    private static int nextBannerId = 0;

    public static int nextId {
        get {
            ++nextBannerId;
            return nextBannerId;
        }
    }
}
