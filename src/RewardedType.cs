/// <summary>
/// Reward kinds numbered 0 to 4: repeat match, unlock trophy, unlock card, money and booster.
/// </summary>
public enum RewardedType : int {
	REPEAT_MATCH = 0,
	UNLOCK_TROPHY = 1,
	UNLOCK_CARD = 2,
	MONEY = 3,
	BOOSTER = 4,
}
