/*
 * Shows two shirt variants of a team side by side and lets one be chosen. The public init builds
 * both shirts and hands them to the protected init, which places them at their anchors and
 * attaches scalers. Switching sets shirtIndex, lights the matching dot, scales the chosen shirt up
 * and the other down, and reports the choice to the listener together with the player flag.
 */
using UnityEngine;

public class SelectShirtsObject : MonoBehaviour {

	public bool player = true;
	protected GameObject sh1,sh2;
	public Transform sh1Loc;
	public Transform sh2Loc;
	protected float selectedScaleFactor = 1.0f;
	protected float deselectedScaleFactor = 0.8f;
	protected int shirtIndex;
	protected OnSelectShirt shirtSelectListener;
	public OnOffObject[] dots;
	protected UIPanel[] scalePanels;
	protected Vector3 selectedScale;
	protected Vector3 deselectedScale;
	private ScaledGUIObject[] scalled = new ScaledGUIObject[2];
	protected float scaleSpeed = 5.0f;

	/// <summary>
	/// Destroys shirts from a previous call before taking the new ones. Both target scales come
	/// from the first shirt's current local scale, so with factors 1.0 and 0.8 the unselected shirt
	/// ends at 80% of that size.
	/// </summary>
	protected void init(GameObject shirt1, GameObject shirt2,bool shirtOne) {
		if(sh1 != null) {
			Destroy(sh1);
		}
		if(sh2 != null) {
			Destroy(sh2);
		}
		sh1 = shirt1;
		sh1.transform.position = sh1Loc.position;
		sh1.transform.parent = sh1Loc.parent;

		sh2 = shirt2;
		selectedScale = selectedScaleFactor*sh1.transform.localScale;
		deselectedScale = deselectedScaleFactor* sh1.transform.localScale;

		scalled[0] = sh1.AddComponent<ScaledGUIObject>();

		sh2.transform.position = sh2Loc.position;
		sh2.transform.parent = sh2Loc.parent;

		scalled[1] = sh2.AddComponent<ScaledGUIObject>();

		// The switch call animates the shirts and notifies the listener; the scaleTo calls that
		// follow set the same scales again, with the second argument true.
		if(shirtOne) {
			switchShirtOne();
			scalled[0].scaleTo(selectedScale,true,scaleSpeed);
			scalled[1].scaleTo(deselectedScale,true,scaleSpeed);
		}
		else {
			switchShirtTwo();
			scalled[1].scaleTo(selectedScale,true,scaleSpeed);
			scalled[0].scaleTo(deselectedScale,true,scaleSpeed);
		}
	}

	public int getSelectedIndex() {
		return shirtIndex;
	}

	public void switchShirtOne() {
		Debug.Log("Shirt one selected "+Time.time);
		shirtIndex = 0;

		for(int i = 0; i < dots.Length;i++) {
			dots[i].setTurned(i == shirtIndex);
		}

		scalled[0].scaleTo(selectedScale,false,scaleSpeed);
		scalled[1].scaleTo(deselectedScale,false,scaleSpeed);
		shirtSelectListener(player,shirtIndex);
	}

	public void switchShirtTwo() {

		shirtIndex = 1;

		for(int i = 0; i < dots.Length;i++) {
			dots[i].setTurned(i == shirtIndex);
		}

		scalled[1].scaleTo(selectedScale,false,scaleSpeed);
		scalled[0].scaleTo(deselectedScale,false,scaleSpeed);
		shirtSelectListener(player,shirtIndex);
	}
	
	/// <summary>
	/// Stores the listener first, because the protected init calls a switch method that invokes it.
	/// </summary>
	public void init(Team t,OnSelectShirt onShirtSelect,bool shirtOne) {
		shirtSelectListener = onShirtSelect;
		GameObject shirt1 = GUIController.createGUIShirt(t,GUIController.shirtsGUIScale,0);
		GameObject shirt2 = GUIController.createGUIShirt(t,GUIController.shirtsGUIScale,1);
		init(shirt1,shirt2,shirtOne);
	}

}
