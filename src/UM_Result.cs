/*
 * Common success-or-failure result that turns ISN_Result, GooglePlayResult and AMN_Result values
 * into one shape with an optional UM_Error.
 */
using UnityEngine;

public class UM_Result  {





	protected UM_Error ResultError;
	/// <summary>
	/// Defaults to true, so a result counts as succeeded until a constructor, SetError or
	/// AssignError says otherwise.
	/// </summary>
	protected bool Success = true;





	public UM_Result() {
		Success = true;
	}

	public UM_Result(ISN_Result result) {
		Success = result.IsSucceeded;
		if(!Success) {
			// The error is built only on failure, so Error stays null for successful results.
			ResultError = new UM_Error(result.Error.Code, result.Error.Description);
		}
	}

	public UM_Result(GooglePlayResult result) {
		Success = result.IsSucceeded;
		if(!Success) {
			ResultError = new UM_Error((int) result.Response, result.Message);
		}
	}
	
	public UM_Error Error {
		get {
			return ResultError;
		}
	}

	/// <summary>
	/// Only the flag is copied here, so a failed Amazon result has a null Error.
	/// </summary>
	public UM_Result(AMN_Result result) {

		Success = result.isSuccess;

	}

	public bool IsSucceeded {
		get {
			return Success;
		}
	}

	public bool GetSucceeded() {
		return Success;
	}

	public bool IsFailed {
		get {
			return !Success;
		}
	}

	/// <summary>
	/// SetError and AssignError do the same thing: store the error and force the result to failed.
	/// </summary>
	public void SetError(UM_Error e) {
		ResultError = e;
		Success = false;
	}

	public bool GetIsFailed() {
		return !Success;
	}

	public UM_Error GetError() {
		return ResultError;
	}

	public void AssignError(UM_Error e) {
		ResultError = e;
		Success = false;
	}
}
