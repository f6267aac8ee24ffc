/// <summary>
/// In-app billing through the store. Product ids are the lower-case enum names ("coins_1000",
/// "remove_ads"); a consumable gives the coins its name says. Results go to the listener.
/// </summary>
public class Purchaser {
	protected InAppsListener listener;

	public Purchaser(InAppsListener l) {
		listener = l;
	}

	public void init() {
		listener.onInAppsInitialised();
	}

	public string getProductPrice(ProductsConsumable product) {
		return BillingStore.GetPrice(getProductId(product.ToString()));
	}

	public string getProductPrice(ProductsNonConsumable product) {
		return BillingStore.GetPrice(getProductId(product.ToString()));
	}

	public void purchase(ProductsConsumable product) {
		string name = product.ToString();
		if(BillingStore.Purchase(getProductId(name))) {
			// COINS_3000 gives 3000.
			listener.onMoneyAdded(int.Parse(name.Substring(name.IndexOf('_') + 1)));
		}
		else {
			listener.onPurchaseFail("Purchase failed");
		}
	}

	public void purchase(ProductsNonConsumable product) {
		if(BillingStore.Purchase(getProductId(product.ToString()))) {
			listener.onNonConsumablePurchased(product);
		}
		else {
			listener.onPurchaseFail("Purchase failed");
		}
	}

	protected string getProductId(string enumName) {
		return enumName.ToLower();
	}
}
