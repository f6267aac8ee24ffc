/// <summary>
/// Values are the shop category indices: category 0 holds balls, 1 goalie shirts.
/// </summary>
public enum CardType : int {
	BALL = 0,
	GOALIE = 1,
}
