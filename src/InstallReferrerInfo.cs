/// <summary>
/// Carries a package name, a deep-link URL and a Play Store flag in public fields. The properties
/// and getters only re-read those fields, so any write to a field shows through them at once.
/// </summary>
public class InstallReferrerInfo
{
	public string PackageName;

	public string DeepLinkUrl;

	public bool OpenedFromPlayStore;

	public bool IsOpenedFromPlayStore { get { return OpenedFromPlayStore; } }

	public string GetDeepLinkValue()
	{
		return DeepLinkUrl;
	}

	public string GetPackageNameValue()
	{
		return PackageName;
	}

	public bool GetOpenedFromPlayStore()
	{
		return OpenedFromPlayStore;
	}

	public string DeepLink { get { return DeepLinkUrl; } }
	/// <summary>
	/// Id is the package name, not a separate value.
	/// </summary>
	public string Id { get { return PackageName; } }

	public bool ReadOpenedFromPlayStore()
	{
		return OpenedFromPlayStore;
	}
}
