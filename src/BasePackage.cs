using System.IO;

/// <summary>
/// A package for PackageSender: getBytes returns what has been written into buffer, in the order
/// it was written. A new package is empty.
/// </summary>
public class BasePackage {
    protected MemoryStream buffer = new MemoryStream();

    public byte[] getBytes() {
        return buffer.ToArray();
    }
}
