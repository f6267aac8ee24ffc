/// <summary>
/// Numbers whose turn a match is on: invited 0, mine 1, theirs 2 and complete 3.
/// </summary>
public enum GP_TBM_MatchTurnStatus : int {
	MATCH_TURN_STATUS_INVITED = 0,
	MATCH_TURN_STATUS_MY_TURN = 1,
	MATCH_TURN_STATUS_THEIR_TURN = 2,
	MATCH_TURN_STATUS_COMPLETE = 3,
}
