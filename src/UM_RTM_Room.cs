/*
 * Builds a participant list from a GK match's players or a GP room's participants, wrapping each
 * in enumeration order. The parameterless constructor leaves the list empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public  class UM_RTM_Room  {

	private List<UM_RTM_Participant> _Players = new List<UM_RTM_Participant>();

	public UM_RTM_Room() {

	}


	public UM_RTM_Room(GK_RTM_Match match) {
		foreach(GK_Player p in match.Players) {
			UM_RTM_Participant participant = new UM_RTM_Participant(p);
			_Players.Add(participant);
		}
	}

	public UM_RTM_Room(GP_RTM_Room room) {
		foreach(GP_Participant p in room._Participants) {
			UM_RTM_Participant participant = new UM_RTM_Participant(p);
			_Players.Add(participant);
		}
	}
	
	/// <summary>
	/// Returns the internal list itself, so changes callers make also show up in
	/// GetParticipantById.
	/// </summary>
	public List<UM_RTM_Participant> Participants {
		get {
			return _Players;
		}
	}

	/// <summary>
	/// Scans in list order and returns the first participant whose id equals id, comparing
	/// case-sensitively, or null when none matches.
	/// </summary>
	public UM_RTM_Participant GetParticipantById(string id) {
		foreach(UM_RTM_Participant p in _Players) {
			if(p.Id.Equals(id)) {
				return p;
			}
		}
		return null;
	}
}
