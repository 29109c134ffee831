/*
 * Records a difficulty setup: a coupon count plus stage, chapter, helmet and weapon ids. In memory
 * the values are Obscured types, but on the stream they are a plain int and plain strings. On
 * write they are unwrapped with a cast or ToString, and on read they are rewrapped by implicit
 * conversion.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Runtime.Serialization;

[Serializable]
public class DifficultySaveData : ISerializable
{
	public ObscuredInt sachikaCoupon;

	public ObscuredString stageId = string.Empty;

	public ObscuredString chapterId = string.Empty;

	public ObscuredString helmetId = string.Empty;

	public ObscuredString primaryWeaponId = string.Empty;

	public ObscuredString secondaryWeaponId = string.Empty;

	public DifficultySaveData()
	{
	}

	/// <summary>
	/// Each id is read as a plain string through TryGetValue_Class and converted to ObscuredString
	/// on assignment. Every key matches the one GetObjectData writes.
	/// </summary>
	private DifficultySaveData(SerializationInfo info, StreamingContext context)
	{
		this.sachikaCoupon = Global.TryGetValue_Struct<int>(info, "sachikaCoupon");
		this.stageId = Global.TryGetValue_Class<string>(info, "stageId");
		this.chapterId = Global.TryGetValue_Class<string>(info, "chapterId");
		this.helmetId = Global.TryGetValue_Class<string>(info, "helmetId");
		this.primaryWeaponId = Global.TryGetValue_Class<string>(info, "primaryWeaponId");
		this.secondaryWeaponId = Global.TryGetValue_Class<string>(info, "secondaryWeaponId");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("sachikaCoupon", (int)this.sachikaCoupon);
		info.AddValue("stageId", this.stageId.ToString());
		info.AddValue("chapterId", this.chapterId.ToString());
		info.AddValue("helmetId", this.helmetId.ToString());
		info.AddValue("primaryWeaponId", this.primaryWeaponId.ToString());
		info.AddValue("secondaryWeaponId", this.secondaryWeaponId.ToString());
	}
}
