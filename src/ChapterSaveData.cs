/*
 * Holds one chapter's progress: its open state and two one-shot flags, for a cutscene and for a
 * block popup. Each field is written under its own name, and the private constructor reads the
 * three keys back.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public class ChapterSaveData : ISerializable
{
	public Global.OpenState state;

	public bool isCutScenePlayed;

	public bool isDisplayedChapterBlockPopup;

	public ChapterSaveData()
	{
	}

	private ChapterSaveData(SerializationInfo info, StreamingContext context)
	{
		this.state = Global.TryGetValue_Struct<Global.OpenState>(info, "state");
		this.isCutScenePlayed = Global.TryGetValue_Struct<bool>(info, "isCutScenePlayed");
		this.isDisplayedChapterBlockPopup = Global.TryGetValue_Struct<bool>(info, "isDisplayedChapterBlockPopup");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("state", this.state);
		info.AddValue("isCutScenePlayed", this.isCutScenePlayed);
		info.AddValue("isDisplayedChapterBlockPopup", this.isDisplayedChapterBlockPopup);
	}
}
