/// <summary>
/// A single non-consumable product, REMOVE_ADS, with the value zero.
/// </summary>
public enum ProductsNonConsumable : int {
	REMOVE_ADS = 0,
}
