/*
 * Tracks an operation's outcome as a success flag plus an optional error; storing an error always
 * sets the flag to failed.
 */
using UnityEngine;


public class ISN_Result {

	protected ISN_Error resultError;

	protected bool succeeded = true;

	public ISN_Result(ISN_Error e)
	{
		SetError(e);
	}
	
	/// <summary>
	/// Wraps the raw data in an error, so a result built this way always reports failure.
	/// </summary>
	public ISN_Result(string errorData)
	{
		ISN_Error e = new ISN_Error(errorData);
		SetError(e);
	}

	public bool IsSucceeded {
		get {
			return succeeded;
		}
	}

	public bool CheckSucceeded() {
		return succeeded;
	}
	
	public ISN_Error Error {
		get {
			return resultError;
		}
	}

	/// <summary>
	/// Behaves the same as MarkFailed; no member ever sets succeeded back to true.
	/// </summary>
	public void SetError(ISN_Error e) {
		resultError = e;
		succeeded = false;
	}

	/// <summary>
	/// This constructor leaves resultError null, so Error and ReadError return null unless an error
	/// is stored later.
	/// </summary>
	public ISN_Result(bool IsResultSucceeded)
	{
		succeeded = IsResultSucceeded;
	}

	public bool IsFailed {
		get {
			return !succeeded;
		}
	}

	public bool HasFailed() {
		return !succeeded;
	}

	public ISN_Error ReadError() {
		return resultError;
	}

	public void MarkFailed(ISN_Error e) {
		resultError = e;
		succeeded = false;
	}
}
