/*
 * Holds a numeric code and a text description of a failure, both set once in the constructor;
 * UM_Result builds these from platform-specific errors.
 */
using UnityEngine;

public class UM_Error  {


	protected int ErrorCode;
	protected string ErrorDescription;


	public UM_Error(int code, string description) {
		ErrorCode = code;
		ErrorDescription = description;
	}

	public int Code {
		get {
			return ErrorCode;
		}
	}

	public string Description {
		get {
			return ErrorDescription;
		}
	}
	
	public int GetCode() {
		return ErrorCode;
	}

	public string GetDescription() {
		return ErrorDescription;
	}
}
