/// <summary>
/// Mirrors SkinType member for member: NORMAL is 0, GOALKEEPER is 1.
/// </summary>
public enum PlayerType : int {
	NORMAL = 0,
	GOALKEEPER = 1,
}
