/// <summary>
/// Coin packs numbered 0 to 2 for the 1000, 3000 and 5000 coin products.
/// </summary>
public enum ProductsConsumable : int {
	COINS_1000 = 0,
	COINS_3000 = 1,
	COINS_5000 = 2,
}
