/*
 * Pairs a loaded leaderboard set with the base result's success flag; the field, property and
 * method all return the same reference.
 */
using UnityEngine;


public class ISN_LoadSetLeaderboardsInfoResult : ISN_Result {
	
	
	public GK_LeaderboardSet leaderboardSet;
	public ISN_LoadSetLeaderboardsInfoResult(GK_LeaderboardSet lbset, bool IsResultSucceeded) : base(IsResultSucceeded) {
		leaderboardSet = lbset;
	}
	
	public GK_LeaderboardSet LeaderBoardsSet {
		get {
			return leaderboardSet;
		}
	}

	public GK_LeaderboardSet ReadLeaderboardSet() {
		return leaderboardSet;
	}
}
