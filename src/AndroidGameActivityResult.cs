/*
 * Carries a Play Games activity result code in one public field.
 */
using UnityEngine;

public class AndroidGameActivityResult   {
	
	public GP_GamesActivityResultCodes code;
}
