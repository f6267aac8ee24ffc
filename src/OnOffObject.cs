using UnityEngine;

public class OnOffObject : MonoBehaviour {
	public GameObject on, off;

	// Exactly one of the two looks is active.
	public void setTurned(bool flag) {
		on.SetActive(flag);
		off.SetActive(!flag);
	}
}
