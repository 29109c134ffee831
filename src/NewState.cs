/*
 * Wraps one Global.NewState value and serializes it boxed under "newState".
 */
using System.Runtime.Serialization;

public class NewState : ISerializable
{
	public Global.NewState newState;

	public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("newState", (object)newState);
	}
}
