/*
 * Describes a purchasable coin pack: its icon, store product ids, coin and bonus coin counts,
 * image path, cool time and price. Only the two product ids and the two coin counts are written
 * out in serialized form.
 */
using System;
using System.Runtime.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class ArmamentData : ISerializable
{
	public Sprite icon;

	public ObscuredString googlePlayProductId;

	public ObscuredString appStoreProductId;

	public ObscuredInt platinumCoinCount;

	public ObscuredInt bonusPlatinumCoinCount;

	public string imagePath;

	public string coolTime;

	public float price;

	public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		// ToString unwraps the obscured value. The icon, imagePath, coolTime and price fields are
		// not written.
		info.AddValue("googlePlayProductId", googlePlayProductId.ToString());
		info.AddValue("appStoreProductId", appStoreProductId.ToString());
		info.AddValue("platinumCoinCount", (int)platinumCoinCount);
		info.AddValue("bonusPlatinumCoinCount", (int)bonusPlatinumCoinCount);
	}
}
