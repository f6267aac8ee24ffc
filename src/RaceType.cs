/// <summary>
/// Five appearance groups numbered 0 to 4.
/// </summary>
public enum RaceType : int {
	ASIAN = 0,
	LATIN = 1,
	LIGHT_DARK = 2,
	DARK = 3,
	WHITE = 4,
}
