/*
 * Holds one in-app product's display data, store identifiers and coin amounts. Its custom
 * serialization stores only the two store ids and the two coin counts, as plain strings and ints.
 */
using System.Runtime.Serialization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ProductInfo : ISerializable
{
	public string title = "Title";

	public string priceText = "N/A";

	public Sprite productSprite;

	public ObscuredString googlePlayProductId;

	public ObscuredString appStoreProductId;

	public ObscuredInt platinumCoinCount;

	public ObscuredInt bonusPlatinumCoinCount;

	public float priceUsd;

	/// <summary>
	/// Deserialization constructor: title, priceText, productSprite and priceUsd are not read, so
	/// they come back as "Title", "N/A", null and 0. The plain values convert back into obscured
	/// fields.
	/// </summary>
	private ProductInfo(SerializationInfo info, StreamingContext context)
	{
		googlePlayProductId = (string)info.GetValue("googlePlayProductId", typeof(string));
		appStoreProductId = (string)info.GetValue("appStoreProductId", typeof(string));
		platinumCoinCount = (int)info.GetValue("platinumCoinCount", typeof(int));
		bonusPlatinumCoinCount = (int)info.GetValue("bonusPlatinumCoinCount", typeof(int));
	}

	/// <summary>
	/// Obscured values are written in plain form, and the key names must match those read by the
	/// private constructor.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("googlePlayProductId", googlePlayProductId.ToString());
		info.AddValue("appStoreProductId", appStoreProductId.ToString());
		info.AddValue("platinumCoinCount", (int)platinumCoinCount);
		info.AddValue("bonusPlatinumCoinCount", (int)bonusPlatinumCoinCount);
	}

	/// <summary>
	/// title and priceText are not set here and keep their initial values until assigned.
	/// </summary>
	public ProductInfo(Sprite productSprite, ObscuredString googlePlayProductId, ObscuredString appStoreProductId, ObscuredInt platinumCoinCount, ObscuredInt bonusPlatinumCoinCount, float priceUsd)
	{
		this.productSprite = productSprite;
		this.googlePlayProductId = googlePlayProductId;
		this.appStoreProductId = appStoreProductId;
		this.platinumCoinCount = platinumCoinCount;
		this.bonusPlatinumCoinCount = bonusPlatinumCoinCount;
		this.priceUsd = priceUsd;
	}
}
