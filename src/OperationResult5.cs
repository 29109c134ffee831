/// <summary>
/// Success flag set by subclasses. IsFailed and GetIsFailed return its negation, so a default
/// instance reports failed.
/// </summary>
public class OperationResult5
{
	protected bool Succeeded;

	public bool GetIsFailed()
	{
		return !Succeeded;
	}

	public bool IsFailed { get { return !Succeeded; } }
	public bool IsSucceeded { get { return Succeeded; } }

	public bool GetIsSucceeded()
	{
		return Succeeded;
	}

	public bool ReadSucceeded()
	{
		return Succeeded;
	}
}
