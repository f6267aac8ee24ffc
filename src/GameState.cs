/// <summary>
/// Match flow states run from MAIN_MENU at 0 through play, scoring, extra time and penalties to
/// PAUSED at 8.
/// </summary>
public enum GameState : int {
	MAIN_MENU = 0,
	WAITING_FOR_START = 1,
	PLAYING = 2,
	SCORED = 3,
	BALL_OUT = 4,
	ENDED = 5,
	EXTRA_TIME = 6,
	PENALTIES = 7,
	PAUSED = 8,
}
