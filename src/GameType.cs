/// <summary>
/// Game modes as integers: ARCADE 0, CUP 1, MULTI 2 and FRIENDLY 3.
/// </summary>
public enum GameType : int {
	ARCADE = 0,
	CUP = 1,
	MULTI = 2,
	FRIENDLY = 3,
}
