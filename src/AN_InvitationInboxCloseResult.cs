/*
 * Parses a numeric result string into an activity result code, readable through the property or
 * the getter.
 */
using UnityEngine;

public class AN_InvitationInboxCloseResult : MonoBehaviour {

	private AdroidActivityResultCodes code;

	public AN_InvitationInboxCloseResult (string result) {
		int codeId = System.Convert.ToInt32(result);
		// The cast does not check that the number matches a defined enum value.
		code = (AdroidActivityResultCodes) codeId;
	}

	public AdroidActivityResultCodes ResultCode {
		get {
			return code;
		}
	}

	public AdroidActivityResultCodes GetResultCode () {
		return code;
	}
}
