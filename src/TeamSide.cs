/// <summary>
/// Two sides: TOP is zero and BOTTOM is one.
/// </summary>
public enum TeamSide : int {
	TOP = 0,
	BOTTOM = 1,
}
