// Stand-in for the in-app billing store: the host sets the catalogue; a purchase is unpaid unless a
// test itself called SetPaid for that product. Cleared when the host resets.
using System.Collections.Generic;
using UnityEngine;

public static class BillingStore
{
	static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
	static readonly HashSet<string> paid = new HashSet<string>();

	static BillingStore()
	{
		EngineHost.Resetting += () =>
		{
			prices.Clear();
			paid.Clear();
		};
	}

	public static void SetProduct(string productId, string price)
	{
		prices[productId] = price;
	}

	// The catalogue price, or null for a product the store does not sell.
	public static string GetPrice(string productId)
	{
		string p;
		prices.TryGetValue(productId, out p);
		return p;
	}

	public static bool Purchase(string productId)
	{
		return paid.Contains(productId);
	}

	// Test only: the next purchases of this product are paid.
	public static void SetPaid(string productId)
	{
		paid.Add(productId);
	}
}
