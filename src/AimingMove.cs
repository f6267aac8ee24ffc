using UnityEngine;

/// <summary>
/// The marker under the defender the user steers while the computer has the ball; a direct child
/// of the Player. While tracking and the touch is held, the destination is the touch on the pitch;
/// otherwise it is the player's own position, so he stops.
/// </summary>
public class AimingMove : MonoBehaviour {

	protected bool tracking;

	public void setTracking(bool flag, Transform tracked, float minZ) {
		tracking = flag;
	}

	public Vector3 getDestPosition() {
		if (tracking && Input.GetMouseButton(0)) {
			return TeamHandler.getGroundPoint(Camera.main);
		}
		return transform.parent.position;
	}
}
