/*
 * Parses a string share result with bool.Parse into an AN_PlusShareResult and passes it to the one
 * stored callback.
 */
using UnityEngine;


public class AN_PlusShareListener : MonoBehaviour {

	public delegate void PlusShareCallback(AN_PlusShareResult result);
	
	public void AttachBuilderCallback(PlusShareCallback callback) {
		actionListener = callback;
	}
	
	
	
	
	void OnPlusShareIntentSend(string res) {
		// bool.Parse accepts only true or false, in any case; any other string throws.
		AN_PlusShareResult result =  new AN_PlusShareResult(bool.Parse(res));
		actionListener(result);
	}

	void OnPlusShareCallback(string res) {
		AN_PlusShareResult result =  new AN_PlusShareResult(bool.Parse(res));
			actionListener(result);
	}

	/// <summary>
	/// Starts as a no-op, so results that arrive before a callback is attached are dropped.
	/// </summary>
	private  PlusShareCallback actionListener = delegate(AN_PlusShareResult a) {
	};	
	
	public void SetPlusShareCallback(PlusShareCallback callback) {
		actionListener = callback;
	}


}
