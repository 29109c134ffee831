// Stand-in for MNT_NetworkPackage (Stan's Assets multiplayer templates): a network message built value by value; kept in memory as bytes (package id first), nothing is sent.
using System;
using System.IO;
using System.Text;

public class MNT_NetworkPackage
{
    private readonly MemoryStream _stream;
    private int _readPosition;

    public MNT_NetworkPackage() : this(0)
    {
    }

    public MNT_NetworkPackage(int id)
    {
        _stream = new MemoryStream();
        WriteValue<int>(id);
    }

    // Reads back a package from its bytes: the package id first, then the values in the order they were written.
    public MNT_NetworkPackage(byte[] data)
    {
        _stream = new MemoryStream();
        if (data != null)
        {
            _stream.Write(data, 0, data.Length);
        }

        ReadValue<int>();
    }

    public void WriteValue<T>(T value)
    {
        _stream.Position = _stream.Length;
        using (BinaryWriter writer = new BinaryWriter(_stream, Encoding.UTF8, true))
        {
            object boxed = value;
            switch (boxed)
            {
                case bool b:
                    writer.Write(b);
                    break;
                case byte b:
                    writer.Write(b);
                    break;
                case short s:
                    writer.Write(s);
                    break;
                case int i:
                    writer.Write(i);
                    break;
                case long l:
                    writer.Write(l);
                    break;
                case float f:
                    writer.Write(f);
                    break;
                case double d:
                    writer.Write(d);
                    break;
                case string s:
                    writer.Write(s);
                    break;
                case byte[] bytes:
                    writer.Write(bytes.Length);
                    writer.Write(bytes);
                    break;
                default:
                    throw new NotSupportedException("MNT_NetworkPackage cannot write " + typeof(T).Name);
            }
        }
    }

    public T ReadValue<T>()
    {
        _stream.Position = _readPosition;
        object value;
        using (BinaryReader reader = new BinaryReader(_stream, Encoding.UTF8, true))
        {
            Type type = typeof(T);
            if (type == typeof(bool))
            {
                value = reader.ReadBoolean();
            }
            else if (type == typeof(byte))
            {
                value = reader.ReadByte();
            }
            else if (type == typeof(short))
            {
                value = reader.ReadInt16();
            }
            else if (type == typeof(int))
            {
                value = reader.ReadInt32();
            }
            else if (type == typeof(long))
            {
                value = reader.ReadInt64();
            }
            else if (type == typeof(float))
            {
                value = reader.ReadSingle();
            }
            else if (type == typeof(double))
            {
                value = reader.ReadDouble();
            }
            else if (type == typeof(string))
            {
                value = reader.ReadString();
            }
            else if (type == typeof(byte[]))
            {
                value = reader.ReadBytes(reader.ReadInt32());
            }
            else
            {
                throw new NotSupportedException("MNT_NetworkPackage cannot read " + type.Name);
            }
        }

        _readPosition = (int)_stream.Position;
        return (T)value;
    }
}
