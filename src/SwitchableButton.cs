/*
 * Category tab for ShopScreen: pressing its button reports index to the shop, and setEnabled shows
 * objects[0] when on and objects[1] when off.
 */
using UnityEngine;

public class SwitchableButton : MonoBehaviour {

	public int index;
	public GameObject[] objects;
	public UIButton selectingButton;
	protected ShopScreen shop;
	protected bool turnedOn;
	
	// Use this for initialization
	public void init(ShopScreen sc,bool turned) {
		shop = sc;
		turnedOn = turned;
		selectingButton.AddValueChangedDelegate(onPressed);
	}
	
	protected void onPressed(IUIObject obj) {
		Debug.Log("Handle PRESS");
		shop.onCategoryPressed(index);
	}

	public void setEnabled(bool turn) {
		turnedOn = turn;
		updateState();
	}
	
	protected void updateState() {
		objects[0].SetActive(turnedOn);
		objects[1].SetActive(!turnedOn);
	}
}
