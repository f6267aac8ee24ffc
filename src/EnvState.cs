/// <summary>
/// INITIAL is 0, so an arena is in its walk-in state before setTeams. The three WAIT_FOR_PENALTY
/// and PENALTY states make up the shoot-out.
/// </summary>
public enum EnvState : int {
	INITIAL = 0,
	PLAYING = 1,
	GOAL = 2,
	OUTSIDE = 3,
	WAIT_FOR_OUT = 4,
	WAIT_FOR_PENALTY = 5,
	PENALTY = 6,
	WAIT_FOR_PENALTY_RESULT = 7,
	END = 8,
}
