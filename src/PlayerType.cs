/// <summary>
/// Mirrors SkinType value for value: FIELD_PLAYER (SkinType NORMAL) is 0, GOALKEEPER is 1.
/// </summary>
public enum PlayerType : int {
	FIELD_PLAYER = 0,
	GOALKEEPER = 1,
}
