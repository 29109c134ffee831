/// <summary>
/// Initialization outcome: the string constructor marks failure and stores the message, otherwise
/// Error stays null.
/// </summary>
public class AMN_InitializeResult : AMN_Result
{

	private string error;

	public AMN_InitializeResult(bool success) : base(success)
	{
	}

	public AMN_InitializeResult(string err) : base(false)
	{
		error = err;
	}

	public string Error {
		get {
			return error;
		}
	}
}
