/*
 * Wraps one AchievementManager.State for ISerializable: GetObjectData stores it under
 * "achievementState", and the private constructor, used by the formatter on load, reads that same
 * key back.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public class AchievementSaveData : ISerializable
{
	public AchievementManager.State achievementState;

	public AchievementSaveData(AchievementManager.State achievementState)
	{
		this.achievementState = achievementState;
	}

	public AchievementSaveData()
	{
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("achievementState", this.achievementState);
	}

	private AchievementSaveData(SerializationInfo info, StreamingContext context)
	{
		this.achievementState = Global.TryGetValue_Struct<AchievementManager.State>(info, "achievementState");
	}
}
