/// <summary>
/// Callback signature that passes a single integer value named val.
/// </summary>
public delegate void OnMoneyPurchased(int val);
