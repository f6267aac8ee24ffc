using UnityEngine;

/// <summary>
/// A team's aiming input. This base is the user's touch: press on the ball holder, drag behind
/// him like a slingshot and release to shoot; the shot goes the other way. AITeamHandler
/// overrides the virtuals for the computer. Unity calls only AITeamHandler.Update, so nothing
/// here relies on an Update: the engine polls these members every frame.
/// </summary>
public class TeamHandler : MonoBehaviour {

	protected bool aiming;
	protected Team myTeam;
	protected Camera cam;

	public void setTeam(Team t) {
		myTeam = t;
	}

	public void setCamera(Camera c) {
		cam = c;
	}

	/// <summary>
	/// The touch as a point on the pitch plane y = 0.
	/// </summary>
	public static Vector3 getGroundPoint(Camera c) {
		Ray ray = c.ScreenPointToRay(Input.mousePosition);
		return ray.origin - ray.direction * (ray.origin.y / ray.direction.y);
	}

	/// <summary>
	/// True only in the frame the touch goes down on the team's ball holder.
	/// </summary>
	public virtual bool shouldStartAim() {
		Player holder = myTeam.getCurrentPlayer();
		if (Input.GetMouseButtonDown(0) && holder != null && holder.ownsBall() && isTouched(holder)) {
			aiming = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// The touch ray must cross the player's upright plane on his body: within touchXMargin of
	/// him in x, and from his feet to the top of a body centred at playerHeight, give or take
	/// yepsilon.
	/// </summary>
	protected bool isTouched(Player pl) {
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		Vector3 pos = pl.transform.position;
		Vector3 hit = ray.origin + ray.direction * ((pos.z - ray.origin.z) / ray.direction.z);
		return Mathf.Abs(hit.x - pos.x) <= pl.getTouchXMargin()
			&& Mathf.Abs(hit.y - pos.y - pl.getPlayerHeight()) <= pl.getPlayerHeight() + pl.getYepsilon();
	}

	/// <summary>
	/// The shot as the crosshair will make it: the drag behind the player, mirrored in front of
	/// him and lengthened by touchPosDestFactor.
	/// </summary>
	public virtual Vector3 getAimDirection(Player aimingPlayer, float touchPosDestFactor) {
		return (aimingPlayer.transform.position - getAimStart(aimingPlayer)) * touchPosDestFactor;
	}

	public virtual Vector3 getAimStart(Player aimingPlayer) {
		return getGroundPoint(cam);
	}

	/// <summary>
	/// True in the frame the touch is released. It does not need aiming: a first-time shot starts
	/// the crosshair without shouldStartAim.
	/// </summary>
	public virtual bool shootStart() {
		if (Input.GetMouseButtonUp(0)) {
			aiming = false;
			return true;
		}
		return false;
	}

	public virtual void reset() {
		aiming = false;
	}

	/// <summary>
	/// The user's touch has no difficulty set-up.
	/// </summary>
	public virtual void initFromTeam(Team t, float minDifficultyFactor, float maxDifficultyFactor) {
	}
}
