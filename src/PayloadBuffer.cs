/*
 * Exposes a byte array and a stored size, both read-only. The size is kept separately from the
 * array's length.
 */
using System.Net.NetworkInformation;

public class PayloadBuffer
{
	private int _size;
	private byte[] _data;

	public byte[] data
	{
		get
		{
			return _data;
		}
	}

	public int size
	{
		get
		{
			return _size;
		}
	}

    public int GetByteCount()
	{
		return _size;
	}

	public byte[] GetBufferData()
	{
		return _data;
	}
}
