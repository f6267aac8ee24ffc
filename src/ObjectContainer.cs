using UnityEngine;

/// <summary>
/// Holds one shown object (a flag or a card) in a FlagsBar or a table. CardContainer hides Awake,
/// so nothing here relies on it.
/// </summary>
public class ObjectContainer : MonoBehaviour {
	protected int objId;
	protected GameObject innerObject;
	protected bool higlighted;
	protected bool locked;
	protected bool selected;

	// Replaces any earlier inner object with a copy of the prefab, centred in this container.
	public virtual void initFromPrefab(GameObject prefab, int id) {
		objId = id;
		if(innerObject != null) {
			Destroy(innerObject);
		}
		innerObject = Instantiate(prefab);
		innerObject.transform.parent = transform;
		innerObject.transform.localPosition = Vector3.zero;
	}

	public int getObjId() {
		return objId;
	}

	public virtual void setLocked(bool flag) {
		locked = flag;
	}

	public virtual void handleSelected(bool flag, bool imm = false) {
		selected = flag;
	}

	public virtual void setHiglight(bool flag) {
		higlighted = flag;
	}
}
