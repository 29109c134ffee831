/// <summary>
/// Plain holder for major, minor, revision and build numbers plus a qaVersion string that starts
/// empty.
/// </summary>
public class BuildVersion {
    public int          major;
    public int          minor;
    public int          revision;
    public int          build;
    public string       qaVersion = string.Empty;
}
