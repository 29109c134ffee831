/*
 * Wraps a GP or GK participant, copying its id and display name. It keeps the source object so
 * photo properties can be read from it later.
 */
using UnityEngine;

public  class UM_RTM_Participant  {

	private GP_Participant _GPPaticipant;
	private GK_Player  _GK_Paticipant;

	private string _Id = string.Empty;
	private string _Name = string.Empty;

	private  UM_RTM_ParticipantStatus _status = UM_RTM_ParticipantStatus.STATUS_UNRESPONSIVE;


	public UM_RTM_Participant(GP_Participant participant) {
		_Id = participant.id;
		_Name = participant.DisplayName;
		_GPPaticipant = participant;

		// A numeric cast, so UM status values must match GP status values one for one.
		_status = (UM_RTM_ParticipantStatus) participant.Status;
	}

	public string Name {
		get {
			return _Name;
		}
	}
	
	public string Id {
		get {
			return _Id;
		}
	}
	
	public UM_RTM_ParticipantStatus Status {
		get {
			return _status;
		}
	}



	 	
	public Texture2D HighResImage {
		get {
			
			// Picks the source by the running platform, not by which constructor was used; other
			// platforms get null.
			switch (Application.platform) {
			case RuntimePlatform.Android:
				return _GPPaticipant.BigPhoto;
			case RuntimePlatform.IPhonePlayer:
				return _GK_Paticipant.BigPhoto;
			default:
				return null;
			}
		}
	}
	
	public Texture2D SmallIcon {
		get {

			switch (Application.platform) {
			case RuntimePlatform.Android:
				return _GPPaticipant.SmallPhoto;
			case RuntimePlatform.IPhonePlayer:
				return _GK_Paticipant.SmallPhoto;
			default:
				return null;
			}
		}
	}

	/// <summary>
	/// The GK path sets no status, so Status stays at its STATUS_UNRESPONSIVE default.
	/// </summary>
	public UM_RTM_Participant(GK_Player participant) {
		_Id = participant.Id;
		_Name = participant.DisplayName;
		_GK_Paticipant = participant;
	}

}
