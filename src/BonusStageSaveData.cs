/*
 * Persists a single high score that is held as an ObscuredInt in memory, written to the stream as
 * a plain int under "highScore", and wrapped again on read.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Runtime.Serialization;

[Serializable]
public class BonusStageSaveData : ISerializable
{
	public ObscuredInt highScore = 0;

	public BonusStageSaveData()
	{
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("highScore", (int)this.highScore);
	}

	private BonusStageSaveData(SerializationInfo info, StreamingContext context)
	{
		this.highScore = Global.TryGetValue_Struct<int>(info, "highScore");
	}
}
