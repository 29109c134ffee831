/// <summary>
/// Pairs a package identifier with the success flag passed to the base result; both getters return
/// that identifier.
/// </summary>
public class AN_PackageCheckResult : AN_Result {
	
	private string _packId;


	public AN_PackageCheckResult(string packId, bool IsResultSucceeded) : base(IsResultSucceeded) {
		_packId = packId;
	}

	public string packageName 	{
		get {
			return _packId;
		}
	}

	public string GetPackageName() {
		return _packId;
	}
	
}
