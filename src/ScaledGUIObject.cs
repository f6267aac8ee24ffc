using UnityEngine;

public class ScaledGUIObject : MonoBehaviour {
	protected Vector3 destScale;
	protected float speed;
	protected bool scaling;

	/// <summary>
	/// immediate sets the scale at once; otherwise Update lerps toward dest at speed.
	/// </summary>
	public void scaleTo(Vector3 dest, bool immediate, float sp) {
		destScale = dest;
		speed = sp;
		scaling = !immediate;
		if(immediate) {
			transform.localScale = dest;
		}
	}

	void Update() {
		if(scaling) {
			transform.localScale = Vector3.Lerp(transform.localScale, destScale, Time.deltaTime*speed);
		}
	}
}
