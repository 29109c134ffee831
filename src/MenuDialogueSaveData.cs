/*
 * Saves one Global.NewState value under "newState". The public constructors either set it directly
 * or leave its default, and the private one restores it from serialized data.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public class MenuDialogueSaveData : ISerializable
{
	public Global.NewState newState;

	public MenuDialogueSaveData(Global.NewState newState)
	{
		this.newState = newState;
	}

	public MenuDialogueSaveData()
	{
	}

	private MenuDialogueSaveData(SerializationInfo info, StreamingContext context)
	{
		this.newState = Global.TryGetValue_Struct<Global.NewState>(info, "newState");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("newState", this.newState);
	}
}
