/*
 * Holds one DateTime. GetObjectData, WriteDateTime and StoreDateTime each add it under the same
 * "dateTime" key, so calling two of them on one SerializationInfo throws for a duplicate name.
 */
using System;
using System.Runtime.Serialization;

namespace Data
{
	[Serializable]
	public class ItemObtainState : ISerializable
	{
		public DateTime dateTime;

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("dateTime", dateTime);
		}

		public void WriteDateTime(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("dateTime", dateTime);
		}

		public void StoreDateTime(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("dateTime", dateTime);
		}
	}
}
