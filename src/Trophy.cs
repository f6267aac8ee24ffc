using UnityEngine;

public class Trophy : MonoBehaviour {
	public string trophyName;
	protected bool unlocked;
	protected TrophySelectedDelegate selectedListener;

	// The listener may be null when the trophy is only shown, not chosen.
	public void setUnlocked(bool flag, TrophySelectedDelegate listener) {
		unlocked = flag;
		selectedListener = listener;
	}
}
