using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The layer between GeneralEnvironment and Environment: the chasers of the ball, the players
/// watching it, and the keeper sent along his line.
/// </summary>
public abstract class PlayersEnvironment : GeneralEnvironment {

	// Slot 0 is the human team's chaser, slot 1 the computer's; either may be null.
	protected Player[] runningPlayers = new Player[2];
	protected float minPlayersDist = 0.7f;

	/// <summary>
	/// An out ball is dead, so the out colliders and later events ignore it.
	/// </summary>
	public override void handleOut(OutType type, Ball ball) {
		ball.setOutside();
	}

	/// <summary>
	/// A chaser that has just taken the ball keeps it and its take animation.
	/// </summary>
	protected void stopRunningPlayers() {
		for (int i = 0; i < runningPlayers.Length; i++) {
			if (runningPlayers[i] != null && !runningPlayers[i].ownsBall()) {
				runningPlayers[i].stopRunning();
			}
		}
		runningPlayers = new Player[2];
	}

	/// <summary>
	/// While the ball flies free, everybody but its owner turns toward it.
	/// </summary>
	protected void updateTeamsWatch() {
		List<Player> all = new List<Player>(playerTeam.getAllPlayers());
		if (opponentTeam != null) {
			all.AddRange(opponentTeam.getAllPlayers());
		}
		for (int i = 0; i < all.Count; i++) {
			watchBall(all[i]);
		}
	}

	/// <summary>
	/// Once the ball is down or owned, only the current players and the chasers follow it; the
	/// others keep the side they have.
	/// </summary>
	protected void updateCurrentPlayersWatch() {
		watchBall(playerTeam.getCurrentPlayer());
		if (opponentTeam != null) {
			watchBall(opponentTeam.getCurrentPlayer());
		}
		for (int i = 0; i < runningPlayers.Length; i++) {
			watchBall(runningPlayers[i]);
		}
	}

	protected void watchBall(Player pl) {
		if (pl != null && !pl.ownsBall()) {
			pl.setWatchAt(currentBall.transform.position.z);
		}
	}

	/// <summary>
	/// The ball is heading past t's goal line between the posts: the keeper goes along his line to
	/// meet it, diving when his save roll succeeds.
	/// </summary>
	protected void runGoalKeeper(Team t, Vector3 pos, float goalKeeperZ) {
		Player keeper = t.getGoalKeeper();
		Vector3 target = new Vector3(pos.x, 0f, goalKeeperZ);
		if (keeper.shouldMakeParada()) {
			keeper.performParada(target);
		} else {
			keeper.goTo(target, RunToSpotType.TO_BALL, 0f);
		}
	}
}
