using UnityEngine;

public class MovingLabel : MonoBehaviour {
	// Where the label starts, relative to its rest position.
	public Vector3 startOffset;
	public float speed = 3;
	protected Vector3 restPos;

	public void savePos() {
		restPos = transform.localPosition;
	}

	public void show() {
		transform.localPosition = restPos + startOffset;
	}

	// Called every frame while the screen is shown; eases the label back to its rest position.
	public void move() {
		transform.localPosition = Vector3.Lerp(transform.localPosition, restPos, Time.deltaTime*speed);
	}
}
