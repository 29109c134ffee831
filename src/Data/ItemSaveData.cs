/*
 * Holds an item count and serializes it as a plain int under "itemCount".
 */
using System;
using System.Runtime.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Data
{
	[Serializable]
	public class ItemSaveData : ISerializable
	{
		public ObscuredInt itemCount;

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("itemCount", (int)itemCount);
		}
	}
}
