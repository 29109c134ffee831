/*
 * Holds one int. StoreValue, SetData and AssignValue set it, and Save or PersistValue passes it to
 * the inherited WriteValue.
 */
using System.Net.NetworkInformation;

public class PackedInt: MNT_NetworkPackage
{
	public int PackedValue;

	public void StoreValue(int data)
	{
		PackedValue = data;
	}

	public void SetData(int data)
	{
		PackedValue = data;
	}

	public void Save()
	{
		WriteValue<int>(PackedValue);
	}

    public void AssignValue(int data)
	{
		PackedValue = data;
	}

	public void PersistValue()
	{
		WriteValue<int>(PackedValue);
	}
}
