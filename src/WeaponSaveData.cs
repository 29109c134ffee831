/*
 * Stores a weapon's state, the time its development started and its next upgrade count. The count
 * is an ObscuredInt written as a plain int, while the state enum and the DateTime go to the stream
 * as they are.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Runtime.Serialization;

[Serializable]
public class WeaponSaveData : ISerializable
{
	public Global.WeaponState state;

	public DateTime developStartTime;

	public ObscuredInt nextUpgradeCount;

	private WeaponSaveData(SerializationInfo info, StreamingContext context)
	{
		this.state = Global.TryGetValue_Struct<Global.WeaponState>(info, "state");
		this.developStartTime = Global.TryGetValue_Struct<DateTime>(info, "developStartTime");
		this.nextUpgradeCount = Global.TryGetValue_Struct<int>(info, "nextUpgradeCount");
	}

	public WeaponSaveData()
	{
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("state", this.state);
		info.AddValue("developStartTime", this.developStartTime);
		info.AddValue("nextUpgradeCount", (int)this.nextUpgradeCount);
	}
}
