/*
 * Keeps per-stage records: clear time, death, run, bomb and clear totals, and the ids of cleared
 * missions. Numbers round-trip as int or float. The mission list is flattened to a string array on
 * write and rebuilt from that array on read.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable]
public class StageSaveData : ISerializable
{
	/// <summary>
	/// A new record starts at int.MaxValue rather than 0, and loading replaces it with the stored
	/// value.
	/// </summary>
	public ObscuredInt clearTime = int.MaxValue;

	public ObscuredInt totalDeath = 0;

	public ObscuredFloat totalRun = 0f;

	public ObscuredInt totalBombs = 0;

	public ObscuredInt totalClear = 0;

	public List<ObscuredString> clearMissionIdList = new List<ObscuredString>();

	public StageSaveData()
	{
	}

	private StageSaveData(SerializationInfo info, StreamingContext context)
	{
		this.clearTime = Global.TryGetValue_Struct<int>(info, "clearTime");
		this.totalDeath = Global.TryGetValue_Struct<int>(info, "totalDeath");
		this.totalRun = Global.TryGetValue_Struct<float>(info, "totalRun");
		this.totalBombs = Global.TryGetValue_Struct<int>(info, "totalBombs");
		this.totalClear = Global.TryGetValue_Struct<int>(info, "totalClear");
		// Unlike the other reads, this one calls SerializationInfo.GetValue directly, which throws
		// SerializationException if the key is absent.
		string[] array = (string[])info.GetValue("clearMissionIdList", typeof(string[]));
		this.clearMissionIdList.Clear();
		for (int i = 0; i < array.Length; i++)
		{
			this.clearMissionIdList.Add(array[i]);
		}
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("clearTime", (int)this.clearTime);
		info.AddValue("totalDeath", (int)this.totalDeath);
		info.AddValue("totalRun", (float)this.totalRun);
		info.AddValue("totalBombs", (int)this.totalBombs);
		info.AddValue("totalClear", (int)this.totalClear);
		string[] array = new string[this.clearMissionIdList.Count];
		int num = 0;
		foreach (ObscuredString obscuredString in this.clearMissionIdList)
		{
			// Null entries are skipped without shrinking the array. For entries "a", null, "c",
			// the array becomes "a", "c", null, with the unused slot at the end.
			if (obscuredString != null)
			{
				array[num++] = obscuredString.ToString();
			}
		}
		info.AddValue("clearMissionIdList", array);
	}
}
