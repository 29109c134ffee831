/*
 * Parses an Android activity result from two numeric strings into a request id and a result code;
 * success means the code equals RESULT_OK.
 */
using System;
using UnityEngine;

public class AndroidActivityResult
{
	public AndroidActivityResult(string rId, string codeString)
	{
		this.RequestIdValue =  System.Convert.ToInt32(rId);
		// Any parsed integer casts to the enum, even one with no named member.
		this.ResultCodeValue =  (AdroidActivityResultCodes) System.Convert.ToInt32(codeString);
	}
	
		
	public AdroidActivityResultCodes code {
		get {
			return this.ResultCodeValue;
		}
	}
	
	public int requestId {
		get {
			return this.RequestIdValue;
		}
	}
	
	public bool IsFailed {
		get {
			return !IsSucceeded;
		}
	}
	
	public bool IsSucceeded {
		get {
			if(code == AdroidActivityResultCodes.RESULT_OK) {
				return true;
			} else {
				return false;
			}
		}
	}

	protected AdroidActivityResultCodes ResultCodeValue;
	protected int RequestIdValue;
}
