/*
 * Keeps an item count as an ObscuredInt, writes it as a plain int under "itemCount", and has the
 * private constructor wrap it back into an ObscuredInt.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Runtime.Serialization;

[Serializable]
public class ItemSaveData : ISerializable
{
	public ObscuredInt itemCount = 0;

	public ItemSaveData(ObscuredInt count)
	{
		this.itemCount = count;
	}

	public ItemSaveData()
	{
	}

	private ItemSaveData(SerializationInfo info, StreamingContext context)
	{
		this.itemCount = Global.TryGetValue_Struct<int>(info, "itemCount");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("itemCount", (int)this.itemCount);
	}
}
