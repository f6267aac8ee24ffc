/// <summary>
/// Listener told the scroll direction as a left flag and told which ObjectContainer was pressed.
/// </summary>
public interface ScrollListener {
	void onScroll(bool left);
	void onPressed(ObjectContainer cont);
}
