using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A horizontal carousel of ObjectContainers (team flags or cards). The selected container sits at
/// the bar's centre; the others follow at spacing in local x.
/// </summary>
public class FlagsBar : MonoBehaviour {
	public ObjectContainer containerPrefab;
	public float spacing = 2;
	public PackedSprite background;
	public List<ObjectContainer> flags = new List<ObjectContainer>();
	protected ScrollListener listener;
	protected int selectedIndex;
	// Local x of the first container; it is -selectedIndex*spacing once the bar has settled.
	protected float offset;
	protected float startX;
	protected float startOffset;
	protected bool scrolling;
	protected float snapSpeed = 10;
	// A drag shorter than this, in world x, counts as a tap.
	protected float tapDelta = 0.2f;

	/// <summary>
	/// Rebuilds the containers for objs, selecting the first. The group index (continent or 0) is
	/// not needed by the bar.
	/// </summary>
	public void init(List<ObjectId> objs, Color color, int groupIndex) {
		for(int i = 0; i < flags.Count;i++) {
			Destroy(flags[i].gameObject);
		}
		flags.Clear();
		for(int i = 0; i < objs.Count;i++) {
			ObjectContainer cont = Instantiate(containerPrefab);
			cont.initFromPrefab(objs[i].obj, objs[i].objId);
			cont.transform.parent = transform;
			flags.Add(cont);
		}
		if(background != null) {
			background.SetColor(color);
		}
		selectedIndex = 0;
		offset = 0;
		scrolling = false;
		for(int i = 0; i < flags.Count;i++) {
			flags[i].handleSelected(i == selectedIndex, true);
		}
		updatePositions();
	}

	public void setScrollListener(ScrollListener l) {
		listener = l;
	}

	public int getSelectedIndex() {
		return selectedIndex;
	}

	public void swipeLeft() {
		select(selectedIndex + 1);
	}

	public void swipeRight() {
		select(selectedIndex - 1);
	}

	/// <summary>
	/// Selects the clamped index; Update then moves it to the centre. The listener hears only
	/// real changes, with left true when the selection moved to a later container.
	/// </summary>
	protected void select(int index) {
		int old = selectedIndex;
		selectedIndex = index < 0 ? 0 : (index >= flags.Count ? flags.Count - 1 : index);
		if(selectedIndex != old) {
			flags[old].handleSelected(false);
			flags[selectedIndex].handleSelected(true);
			listener.onScroll(selectedIndex > old);
		}
	}

	public void onScrollStart(float x) {
		scrolling = true;
		startX = x;
		startOffset = offset;
	}

	public void handleScrolling(float x) {
		offset = Mathf.Clamp(startOffset + x - startX, -(flags.Count - 1)*spacing, 0);
		updatePositions();
	}

	// Snaps to the container nearest the centre, or reports a tap on the selected one.
	public void onScrollEnd(float x) {
		handleScrolling(x);
		scrolling = false;
		if(Mathf.Abs(x - startX) < tapDelta) {
			listener.onPressed(flags[selectedIndex]);
		}
		else {
			select(Mathf.RoundToInt(-offset/spacing));
		}
	}

	public void setHiglight(int objId) {
		setHiglight(objId, true);
	}

	public void clearHiglight(int objId) {
		setHiglight(objId, false);
	}

	protected void setHiglight(int objId, bool flag) {
		for(int i = 0; i < flags.Count;i++) {
			if(flags[i].getObjId() == objId) {
				flags[i].setHiglight(flag);
			}
		}
	}

	protected void updatePositions() {
		for(int i = 0; i < flags.Count;i++) {
			flags[i].transform.localPosition = new Vector3(offset + i*spacing, 0, 0);
		}
	}

	void Update() {
		float dest = -selectedIndex*spacing;
		if(!scrolling && offset != dest) {
			offset = Mathf.Lerp(offset, dest, Time.deltaTime*snapSpeed);
			if(Mathf.Abs(offset - dest) < 0.01f) {
				offset = dest;
			}
			updatePositions();
		}
	}
}
