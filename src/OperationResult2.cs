/// <summary>
/// Exposes a protected success flag, which subclasses can set, and its negation through properties
/// and methods.
/// </summary>
public class OperationResult2
{
	protected bool succeeded;

	public bool IsSucceeded
	{
		get
		{
			return succeeded;
		}
	}

	public bool IsFailed
	{
		get
		{
			return !(succeeded);
		}
	}

	public bool GetSucceeded()
	{
		return succeeded;
	}

	public bool GetFailed()
	{
		return !(succeeded);
	}
}
