/// <summary>
/// Eight shirt colours numbered 0 to 7, starting with RED.
/// </summary>
public enum ShirtsColor : int {
	RED = 0,
	WHITE = 1,
	GREEN = 2,
	BLUE = 3,
	YELLOW = 4,
	ORANGE = 5,
	BLACK = 6,
	PURPLE = 7,
}
