/// <summary>
/// Listener told a toggle index together with a boolean state.
/// </summary>
public interface ToggleListener {
	void onTogglePressed(int index, bool state);
}
