/// <summary>
/// Holds a single list kind, UNLOCKED_CARDS, with the value zero.
/// </summary>
public enum ListType : int {
	UNLOCKED_CARDS = 0,
}
