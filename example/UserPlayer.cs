// The user's hand: one finger on the screen, moved each frame before EngineHost.Step through
// Input.SetPointer only. With the ball: press on the holder, drag behind him (the slingshot: the
// shot goes the other way, twice as far) and let go. Against the ball: after a moment, hold the
// finger on the computer's holder, so the defender the user steers walks at him. In a shoot-out
// the user's keeper dives for a tap left or right of the middle.
using UnityEngine;

public class UserPlayer
{
	protected GameEngine engine;
	protected System.Random rnd;
	protected bool pressed;
	protected Vector3 pointer;
	// Frames into the current aim, its start and end on the pitch.
	protected int aimFrame;
	protected Vector3 dragFrom, dragTo;
	protected bool tapped;
	// Frames to wait after letting go, while the kick leaves the foot.
	protected int rest;

	// Frames of the drag, of holding before letting go, and of noticing the computer has the ball.
	public int dragFrames = 8, holdFrames = 3, reactFrames = 30;
	protected int watching;

	public UserPlayer(GameEngine engine, int seed)
	{
		this.engine = engine;
		rnd = new System.Random(seed);
	}

	public void Step()
	{
		Environment env = engine.environment;
		GameState st = engine.getState();
		Player holder = st == GameState.MAIN_MENU || st == GameState.ENDED ? null : env.getPlayerWithBall();
		Crosshair ch = engine.crosshair;
		if (holder == null || holder.getTeam().isPlayer()) {
			watching = 0;
		}
		if (rest > 0) {
			rest--;
			set(pointer, false);
		} else if (holder == null) {
			aimFrame = 0;
			tapped = false;
			set(pointer, false);
		} else if (holder.getTeam().isPlayer()) {
			if (ch.isAiming() && engine.getAimingPlayer() == holder) {
				drag(holder);
			} else if (pressed) {
				// A press that started no aim: lift the finger and try again.
				aimFrame = 0;
				set(pointer, false);
			} else if ((env.canBeMoved() || env.shouldHandlePenalty()) && holder.canBeMoved()) {
				aimFrame = 0;
				set(screen(holder.transform.position + Vector3.up * holder.getPlayerHeight()), true);
			}
		} else if (st == GameState.PENALTIES) {
			// The keeper dives once the computer's kicker aims.
			if (!tapped && ch.isAiming() && env.shouldHandlePenaltyGoalie()) {
				tapped = true;
				set(new Vector3(Screen.width * (rnd.Next(2) == 0 ? 0.25f : 0.75f), Screen.height / 2f, 0), true);
			} else {
				set(pointer, false);
			}
		} else {
			tapped = false;
			watching++;
			set(screen(holder.transform.position), env.isPlaying() && watching > reactFrames);
		}
	}

	// From where the finger is to the drag point over dragFrames, held a few frames (the aim grows
	// for 0.2 s), then let go. The finger follows the pitch under it while the camera moves.
	protected void drag(Player holder)
	{
		if (aimFrame == 0) {
			dragFrom = TeamHandler.getGroundPoint(engine.cam);
			Vector3 p = holder.transform.position;
			// A finger is not exact: up to half a unit off.
			Vector3 target = pickTarget(holder) + new Vector3((float)rnd.NextDouble() - 0.5f, 0, (float)rnd.NextDouble() - 0.5f);
			dragTo = p - (target - p) / engine.crosshair.touchPosDestFactor;
			dragTo.y = 0;
		}
		aimFrame++;
		set(screen(Vector3.Lerp(dragFrom, dragTo, aimFrame / (float)dragFrames)), aimFrame <= dragFrames + holdFrames);
		if (!pressed) {
			aimFrame = 0;
			rest = 10;
		}
	}

	/// <summary>
	/// Near the top goal (or from the penalty spot) a shot into a corner of it; otherwise a pass to
	/// the most advanced team-mate up to 7 ahead, or a kick 6 toward the goal.
	/// </summary>
	protected Vector3 pickTarget(Player holder)
	{
		Bramka goal = engine.environment.getTopBramka();
		Vector3 p = holder.transform.position;
		float half = (goal.rightPoleCenter.position.x - goal.leftPoleCenter.position.x) / 2f;
		float x = (rnd.Next(2) == 0 ? -1 : 1) * half * (0.4f + 0.45f * (float)rnd.NextDouble());
		Vector3 shot = new Vector3(goal.transform.position.x + x, 0, goal.maxDepthPoint.position.z);
		if (Vector3.Distance(p, shot) < 7.5f || engine.environment.isPenalty()) {
			return shot;
		}
		Player best = null;
		foreach (Player mate in holder.getTeam().getPlayers()) {
			Vector3 m = mate.transform.position;
			if (mate != holder && !mate.isFouled() && m.z > p.z + 1f && Vector3.Distance(m, p) < 7f && (best == null || m.z > best.transform.position.z)) {
				best = mate;
			}
		}
		return best != null ? best.transform.position : p + (shot - p).normalized * 6f;
	}

	protected void set(Vector3 screenPos, bool press)
	{
		screenPos = clamp(screenPos);
		pointer = screenPos;
		pressed = press;
		Input.SetPointer(screenPos, press);
	}

	// A finger stays on the screen.
	protected Vector3 clamp(Vector3 s)
	{
		return new Vector3(Mathf.Clamp(s.x, 1, Screen.width - 1), Mathf.Clamp(s.y, 1, Screen.height - 1), 0);
	}

	protected Vector3 screen(Vector3 world)
	{
		// Where the orthographic camera shows the point (Camera.WorldToScreenPoint).
		Camera c = engine.cam;
		Vector3 l = c.transform.InverseTransformPoint(world);
		return new Vector3((l.x / (c.orthographicSize * c.aspect) + 1) / 2 * Screen.width, (l.y / c.orthographicSize + 1) / 2 * Screen.height, l.z);
	}
}
