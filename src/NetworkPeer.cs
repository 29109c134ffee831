/*
 * Holds one network peer's identity, addresses and player data in private fields. Only ApplyInfo
 * and SetInfo write anything, and both set the same three fields: the name, the info bytes and the
 * server flag. The id, guid, device name, MAC address, internal and external IP and ports are
 * read-only here. Each is exposed through a lowercase property and one or two getter methods that
 * return the same field.
 */
using System.Net.NetworkInformation;

public class NetworkPeer
{
	private string _id;
	private string _name;
	private byte[] _info;
	private bool _isServer;
	private string _deviceName;
	private string _macAddress;
	private string _externalIP;
	private int _externalPort;
	private string _guid;
	private string _ipAddress;
	private int _port;

	public int port
	{
		get
		{
			return _port;
		}
	}

	public string GetGuid()
	{
		return _guid;
	}

	/// <summary>
	/// Keeps the byte array reference as given, so the caller's later edits to it show through info
	/// and GetPlayerInfo. Neither argument is checked for null.
	/// </summary>
	public void ApplyInfo(string playerName, byte[] PlayerInfo, bool IsServerPlayer = false)
	{
		_name = playerName;
		_info = PlayerInfo;
		_isServer = IsServerPlayer;
	}

	/// <summary>
	/// Same effect as ApplyInfo. A later call to either replaces all three values, and it resets
	/// the server flag to false when that argument is omitted.
	/// </summary>
	public void SetInfo(string playerName, byte[] PlayerInfo, bool IsServerPlayer = false)
	{
		_name = playerName;
		_info = PlayerInfo;
		_isServer = IsServerPlayer;
	}

	public bool IsServer
	{
		get
		{
			return _isServer;
		}
	}

	public byte[] info
	{
		get
		{
			return _info;
		}
	}

	public string name
	{
		get
		{
			return _name;
		}
	}

	public string deviceName
	{
		get
		{
			return _deviceName;
		}
	}

	public string macAddress
	{
		get
		{
			return _macAddress;
		}
	}

	public string GetPeerId()
	{
		return _id;
	}

	public int GetPublicPort()
	{
		return _externalPort;
	}

	public string GetPlayerName()
	{
		return _name;
	}

	public string externalIP
	{
		get
		{
			return _externalIP;
		}
	}

	public string GetPublicIp()
	{
		return _externalIP;
	}

	public bool GetIsServer()
	{
		return _isServer;
	}

	public byte[] GetPlayerInfo()
	{
		return _info;
	}

	public int GetPortNumber()
	{
		return _port;
	}

	public string GetGuidValue()
	{
		return _guid;
	}

	public string guid
	{
		get
		{
			return _guid;
		}
	}

	public string ipAddress
	{
		get
		{
			return _ipAddress;
		}
	}

	public int externalPort
	{
		get
		{
			return _externalPort;
		}
	}

	public string id
	{
		get
		{
			return _id;
		}
	}

	public string GetIpAddress()
	{
		return _ipAddress;
	}

	public string GetMacAddress()
	{
		return _macAddress;
	}

	public string GetExternalIp()
	{
		return _externalIP;
	}

	public string GetDeviceName()
	{
		return _deviceName;
	}
}
