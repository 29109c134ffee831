/*
 * Records a weapon's state, develop start time and next upgrade count. GetObjectData writes the
 * state boxed as an object, the time as a DateTime and the count unwrapped to a plain int.
 */
using System;
using System.Runtime.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class WeaponState : ISerializable
	{
		public Global.WeaponState state;

		public DateTime developStartTime;

		public ObscuredInt nextUpgradeCount;

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("state", (object)state);
			info.AddValue("developStartTime", developStartTime);
			info.AddValue("nextUpgradeCount", (int)nextUpgradeCount);
		}
	}
}
