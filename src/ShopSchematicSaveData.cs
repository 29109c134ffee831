/*
 * Tracks a buy count as an ObscuredInt, written as a plain int under "buyCount". The constructor
 * that takes a count sets it directly.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Runtime.Serialization;

[Serializable]
public class ShopSchematicSaveData : ISerializable
{
	public ObscuredInt buyCount = 0;

	public ShopSchematicSaveData(ObscuredInt buyCount)
	{
		this.buyCount = buyCount;
	}

	private ShopSchematicSaveData(SerializationInfo info, StreamingContext context)
	{
		this.buyCount = Global.TryGetValue_Struct<int>(info, "buyCount");
	}

	public ShopSchematicSaveData()
	{
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("buyCount", (int)this.buyCount);
	}
}
