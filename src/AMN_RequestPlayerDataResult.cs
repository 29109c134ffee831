/// <summary>
/// Outcome of a player-data request: the player constructor means success, and the string
/// constructor means failure with a message.
/// </summary>
public class AMN_RequestPlayerDataResult : AMN_Result
{
	private string error;
	private GC_Player _player;

	/// <summary>
	/// Leaves Player and Error null whatever the flag.
	/// </summary>
	public AMN_RequestPlayerDataResult (bool success) : base(success)
	{

	}

	public AMN_RequestPlayerDataResult (GC_Player pl) : base(true)
	{
		_player = pl;
	}

	public AMN_RequestPlayerDataResult (string err) : base(false)
	{
		error = err;
	}

	public string Error {
		get {
			return error;
		}
	}

	public GC_Player Player {
		get {
			return _player;
		}
	}
}
