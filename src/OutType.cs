/// <summary>
/// Four edges numbered 0 to 3: left, right, top and bottom.
/// </summary>
public enum OutType : int {
	LEFT = 0,
	RIGHT = 1,
	TOP = 2,
	BOTTOM = 3,
}
