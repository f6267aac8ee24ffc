/*
 * Wraps a Card in a selectable container: selection switches between full and 0.7 scale, locking
 * fades the card to 0.2 alpha and shows a lock object, and highlighting shows a tick.
 */
using UnityEngine;

public class CardContainer : ObjectContainer {
	public GameObject tick;
	protected Card card;
	public GameObject lockObj;
	protected Vector3 minScale = new Vector3(0.7f,0.7f,1);
	protected Vector3 maxScale = new Vector3(1,1,1);

	protected Color transparentColor = new Color(1f,1f,1f,0.2f);

	void Awake() {
		if(!higlighted) {
			tick.SetActive(false);
		}
	}

	public override void initFromPrefab (GameObject obj, int objId) {
		base.initFromPrefab (obj, objId);
		card = innerObject.GetComponent<Card>();
	}

	public override void setLocked(bool locked) {
		base.setLocked (locked);

		if(locked) {
			card.setColor(transparentColor);
			lockObj.SetActive(true);
		}
		else {
			card.setColor(Color.white);
			lockObj.SetActive(false);
		}
	}

	/// <summary>
	/// Always forwards false as imm to the base, whatever imm is passed in.
	/// </summary>
	public override void handleSelected (bool flag, bool imm = false) {
		base.handleSelected (flag,false);
		transform.localScale = flag ? maxScale : minScale;
	}

	public override void setHiglight (bool flag) {
		base.setHiglight (flag);
		tick.SetActive(flag);
	}
}
