/// <summary>
/// Team controllers: PLAYER is zero and AI is one, so the default value is PLAYER.
/// </summary>
public enum TeamType : int {
	PLAYER = 0,
	AI = 1,
}
