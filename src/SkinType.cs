/// <summary>
/// Skin kinds NORMAL (zero) and GOALKEEPER (one), so the default value is NORMAL.
/// </summary>
public enum SkinType : int {
	NORMAL = 0,
	GOALKEEPER = 1,
}
