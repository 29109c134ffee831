/// <summary>
/// Records an operation's outcome as a success flag and an ISN_Error; SetError, AssignError and
/// ApplyError each store the error and clear the flag, and IsFailed and GetFailed return its
/// negation.
/// </summary>
public class OperationResult4
{
	protected ISN_Error error;

	/// <summary>
	/// Defaults to false, so a new instance reports failure with a null error.
	/// </summary>
	protected bool succeeded;

	public bool IsSucceeded
	{
		get
		{
			return succeeded;
		}
	}

	public void SetError(ISN_Error e)
	{
		error = e;
		succeeded = false;
	}

	public bool GetSucceeded()
	{
		return succeeded;
	}

	public ISN_Error Error
	{
		get
		{
			return error;
		}
	}

	public bool GetFailed()
	{
		return !succeeded;
	}

	public bool IsFailed
	{
		get
		{
			return !succeeded;
		}
	}

	public ISN_Error GetError()
	{
		return error;
	}

	public void AssignError(ISN_Error e)
	{
		error = e;
		succeeded = false;
	}

	public ISN_Error GetErrorValue()
	{
		return error;
	}

	public void ApplyError(ISN_Error e)
	{
		error = e;
		succeeded = false;
	}
}
