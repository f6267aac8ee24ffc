/// <summary>
/// Participant outcomes run from 0, win, to 5, disagreed, with -1 marking a result that has not
/// been set yet.
/// </summary>
public enum GP_TBM_ParticipantResult : int {
	MATCH_RESULT_UNINITIALIZED = -1,
	MATCH_RESULT_WIN = 0,
	MATCH_RESULT_LOSS = 1,
	MATCH_RESULT_TIE = 2,
	MATCH_RESULT_NONE = 3,
	MATCH_RESULT_DISCONNECT = 4,
	MATCH_RESULT_DISAGREED = 5,
}
