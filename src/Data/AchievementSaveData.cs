/*
 * Wraps one AchievementManager.State and serializes it whole as a nested object under
 * "achievementState".
 */
using System;
using System.Runtime.Serialization;

namespace Data
{
	[Serializable]
	public class AchievementSaveData : ISerializable
	{
		public AchievementManager.State achievementState;

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("achievementState", (object)achievementState);
		}
	}
}
