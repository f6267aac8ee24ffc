/// <summary>
/// Callback signature that receives one Trophy.
/// </summary>
public delegate void TrophySelectedDelegate(Trophy tr);
