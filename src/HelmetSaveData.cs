/*
 * Stores one DateTime under "dateTime", and the private constructor reads that key back on
 * deserialization.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public class HelmetSaveData : ISerializable
{
	public DateTime dateTime;

	public HelmetSaveData()
	{
	}

	private HelmetSaveData(SerializationInfo info, StreamingContext context)
	{
		this.dateTime = Global.TryGetValue_Struct<DateTime>(info, "dateTime");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("dateTime", this.dateTime);
	}

	/// <summary>
	/// Adds the same single "dateTime" entry that GetObjectData adds.
	/// </summary>
	public void WriteObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("dateTime", this.dateTime);
	}
}
