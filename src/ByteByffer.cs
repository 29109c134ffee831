/*
 * Reads values one after another from a byte array. Each Read call takes its value at the public
 * position field and then moves position forward by that value's size. Multi-byte reads use
 * BitConverter, so they follow the machine's byte order. Callers can set position directly to skip
 * or rewind.
 */
using System;
using System.Text;

public class ByteByffer {
	private byte[] _buffer;
	public int position;

	public ByteByffer(byte[] buf) {
		_buffer = buf;
	}

	public byte ReadByte() {
		byte result = _buffer[position];
		position++;
		return result;
	}

	public string ReadString(int length) {
		byte[] result = new byte[length];
		// Throws if fewer than length bytes remain past position, and position only advances after
		// the copy succeeds.
		Buffer.BlockCopy(_buffer, position, result, 0, length);
		position += length;
		return Encoding.UTF8.GetString(result);
	}

	public float ReadFloat() {
		float result = BitConverter.ToSingle(_buffer, position);
		position += 4;
		return result;
	}

	public long ReadLong() {
		long result = BitConverter.ToInt64(_buffer, position);
		position += 8;
		return result;
	}

	public bool ReadBool() {
		bool result = BitConverter.ToBoolean(_buffer, position);
		position++;
		return result;
	}

	public short ReadShort() {
		short result = BitConverter.ToInt16(_buffer, position);
		position += 2;
		return result;
	}
	public int ReadInt() {
		int result = BitConverter.ToInt32(_buffer, position);
		position += 4;
		return result;
	}

	public byte[] buffer {
		get {
			return _buffer;
		}
	}
}
