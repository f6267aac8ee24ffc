/// <summary>
/// Run-to-spot kinds numbered 0 to 13, with the three penalty cases grouped last at 11 to 13.
/// </summary>
public enum RunToSpotType : int {
	INITIAL = 0,
	TO_BALL = 1,
	SHIFT = 2,
	OUT_THROW = 3,
	GOALKEEPER_BACK = 4,
	ATTACK = 5,
	IDLE = 6,
	SAVED_POS = 7,
	FOULED = 8,
	SLIDE = 9,
	GOALKEEPING = 10,
	PENALTIES_INITIAL = 11,
	PENALTY_KICK = 12,
	PENALTY_DEFEND = 13,
}
