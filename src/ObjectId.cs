using UnityEngine;

/// <summary>
/// Pairs an id (team or card id) with the object a FlagsBar shows for it.
/// </summary>
public class ObjectId {
	public int objId;
	public GameObject obj;

	public ObjectId(int id, GameObject o) {
		objId = id;
		obj = o;
	}
}
