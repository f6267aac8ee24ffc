/// <summary>
/// Listener with a single callback that takes an integer index.
/// </summary>
public interface SwitchListener {
	void onSwitch(int ind);
}
