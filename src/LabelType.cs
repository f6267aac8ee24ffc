/// <summary>
/// Match label kinds numbered 0 to 5: winner, loser, extra time, penalties, kick off and draw.
/// </summary>
public enum LabelType : int {
	WINNER = 0,
	LOSER = 1,
	EXTRA_TIME = 2,
	PENALTIES = 3,
	KICK_OFF = 4,
	DRAW = 5,
}
