/// <summary>
/// Numbers the states of a turn-based match from 0, auto matching, to 4, canceled.
/// </summary>
public enum GP_TBM_MatchStatus : int {
	MATCH_STATUS_AUTO_MATCHING = 0,
	MATCH_STATUS_ACTIVE = 1,
	MATCH_STATUS_COMPLETE = 2,
	MATCH_STATUS_EXPIRED = 3,
	MATCH_STATUS_CANCELED = 4,
}
