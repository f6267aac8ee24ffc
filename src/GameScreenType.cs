/// <summary>
/// Identifies each screen the game can show by a distinct integer from 0 to 22. NONE is zero, so
/// the default value names no screen. The cup screens sit together at 8 to 12.
/// </summary>
public enum GameScreenType : int {
	NONE = 0,
	MAIN_SCREEN = 1,
	SHOP = 2,
	IN_GAME = 3,
	END_SCREEN = 4,
	SELECT_TEAM = 5,
	SELECT_TEAM_SHIRTS = 6,
	VS_SCREEN = 7,
	SELECT_CUP = 8,
	CUP_SELECT_TEAM = 9,
	CUP_SHOW_GROUP = 10,
	CUP_SHOW_TABLE = 11,
	CUP_SHOW_TREE = 12,
	ARCADE_SELECT_TEAM = 13,
	TOWER_OF_FAME = 14,
	WINNER_SCREEN = 15,
	LOSER_SCREEN = 16,
	TROPHIES = 17,
	BOOSTER = 18,
	CONTINUE_GAME = 19,
	REPEAT_MATCH = 20,
	IN_APP_SCREEN = 21,
	OPTIONS = 22,
}
