/// <summary>
/// Callback signature that receives a single string named path.
/// </summary>
public delegate void OnResult(string path);
