/*
 * Two-state toggle: objects[0] is visible when on and objects[1] when off, and both share one
 * press handler.
 */
using UnityEngine;

public class ToggleBut : MonoBehaviour {

	public int index;
	public GameObject[] objects;
	protected ToggleListener listener;
	protected bool turnedOn;
	
	// Use this for initialization
	public void init(ToggleListener sc,bool turned) {
		listener = sc;
		turnedOn = turned;
		objects[0].GetComponent<UIButton>().AddValueChangedDelegate(onPressed);
		objects[1].GetComponent<UIButton>().AddValueChangedDelegate(onPressed);
		updateState();
	}
	
	/// <summary>
	/// Flips the state, updates visibility, then reports index and the new state to the listener.
	/// </summary>
	protected void onPressed(IUIObject obj) {
		turnedOn = !turnedOn;
		updateState();
		listener.onTogglePressed(index,turnedOn);
	}
	
	protected void updateState() {
		objects[0].SetActive(turnedOn);
		objects[1].SetActive(!turnedOn);
	}
}
