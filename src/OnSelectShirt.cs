/// <summary>
/// Callback signature taking a boolean player flag and an integer index.
/// </summary>
public delegate void OnSelectShirt(bool player, int index);
