/*
 * Holds a purchase count and serializes it as a plain int under "buyCount".
 */
using System;
using System.Runtime.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Data
{
	[Serializable]
	public class ItemShopData : ISerializable
	{
		public ObscuredInt buyCount;

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("buyCount", (int)buyCount);
		}
	}
}
