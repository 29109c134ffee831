/*
 * Plain data record for a game request, with created and expiry times held as long values.
 */
using UnityEngine;
using UnityEditor;

public class GPGameRequest {

	public string id;
	public string Title;
	public long CreatedTime;
	public long ExpiryTime;
	public string Message;
	public GPGameRequestType type;
	
}
