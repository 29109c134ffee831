/// <summary>
/// Reads 32-bit ints and floats in sequence from a byte buffer in the machine's byte order, and
/// each read advances Offset by 4.
/// </summary>
public class PackageReader {
    private byte[] buffer;
    public int Offset;

    public int readInt() {
        // With Offset 8, this reads bytes 8 to 11 and leaves Offset at 12. If fewer than 4 bytes
        // remain, BitConverter throws and Offset is not advanced.
        int result = System.BitConverter.ToInt32(buffer, Offset);
        Offset += 4;
        return result;
    }

    public float readFloat() {
        // readFloat, ReadSingleAt and ReadSingle share this same read-and-advance logic.
        float result = System.BitConverter.ToSingle(buffer, Offset);
        Offset += 4;
        return result;
    }

    public float ReadSingleAt() {
        float result = System.BitConverter.ToSingle(buffer, Offset);
        Offset += 4;
        return result;
    }

    public int ReadInt32() {
        int result = System.BitConverter.ToInt32(buffer, Offset);
        Offset += 4;
        return result;
    }

    public float ReadSingle() {
        float result = System.BitConverter.ToSingle(buffer, Offset);
        Offset += 4;
        return result;
    }
}
