/// <summary>
/// Receives purchase outcomes: money added, a non-consumable product bought, a failure message,
/// initialisation, and restore success or failure.
/// </summary>
public interface InAppsListener {
	void onMoneyAdded(int val);
	void onNonConsumablePurchased(ProductsNonConsumable product);
	void onPurchaseFail(string mess);
	void onInAppsInitialised();
	void onPurchasesRestored();
	void onPurchasesRestoredFailed();
}
