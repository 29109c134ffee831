/*
 * Copies the invite id and the sender's id from either a GK or a GP invite into a common pair of
 * read-only strings.
 */
using UnityEngine;

public  class UM_RTM_Invite  {

	private string _Id = string.Empty;
	private string _SenderId = string.Empty;

	
	public UM_RTM_Invite(GK_Invite invite) {
		_Id = invite.Id;
		_SenderId = invite.Sender.Id;

	}

	public string Id {
		get {
			return _Id;
		}
	}
	
	public string SenderId {
		get {
			return _SenderId;
		}
	}

	public UM_RTM_Invite(GP_Invite invite) {
		_Id = invite._Id;
		_SenderId = invite._Sender.playerId;
	}

}
