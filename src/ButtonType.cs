/// <summary>
/// VIDEO buttons give coins for a watched rewarded video instead of a purchase.
/// </summary>
public enum ButtonType : int {
	CONSUMABLE = 0,
	NONCONSUMABLE = 1,
	VIDEO = 2,
}
