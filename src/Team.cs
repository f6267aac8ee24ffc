using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One national team. In the scene it holds the team's data (name, flag, kits, stats);
/// initForMatch makes it one side of a match: its players, current player, own goal and score,
/// and it forwards its players' events to the arena.
/// </summary>
public class Team : MonoBehaviour {

	public string teamName;
	public int teamId;
	public GameObject flagPrefab;
	public Color selectedColor = Color.white;
	// Kits 0 and 1, as the shirt choice shows them.
	public ElementSkin[] shirtSkins;
	public ElementSkin[] legsSkins;
	public Color[] numberColors;
	// The keeper kit when the computer plays this team; the user's keeper wears the chosen card.
	public ElementSkin goalKeeperShirt, goalKeeperLegs;
	public TeamStats playerStats = new TeamStats();
	public AiTeamStats aiStats = new AiTeamStats();
	// Races of the players, used in turn.
	public RaceType[] races = new RaceType[] { RaceType.ASIAN };

	protected GeneralEnvironment environment;
	protected TeamSide side;
	protected TeamType type;
	protected int score;
	protected int shirtIndex;
	protected int penaltyIndex;
	protected List<Player> players = new List<Player>();
	protected List<Player> allPlayers = new List<Player>();
	protected Player goalKeeper;
	protected Player currentPlayer;
	protected Player currentMovable;
	protected Bramka bramka;

	/// <summary>
	/// Spawns fieldPlayers field players (numbers 2 and up) and a keeper (number 1), all copies of
	/// playerPrefab under the arena. Side and type are set first, because Player.init reads them.
	/// </summary>
	public void initForMatch(GeneralEnvironment env, TeamSide s, TeamType t, Player playerPrefab, int fieldPlayers) {
		environment = env;
		side = s;
		type = t;
		score = 0;
		penaltyIndex = 0;
		currentPlayer = null;
		currentMovable = null;
		players = new List<Player>();
		allPlayers = new List<Player>();
		TeamStats st = getCurrentStats();
		for (int i = 0; i <= fieldPlayers; i++) {
			bool keeper = i == fieldPlayers;
			Player pl = Instantiate(playerPrefab);
			pl.transform.parent = env.transform;
			pl.init(this, races[i % races.Length], keeper, st.shootStrength, st.playerSpeed,
				keeper ? st.getGoalKeeperInput() : st.getPlayersInput(), keeper ? 1 : i + 2);
			if (keeper) {
				goalKeeper = pl;
			} else {
				players.Add(pl);
			}
			allPlayers.Add(pl);
		}
	}

	public void clearPlayers() {
		for (int i = 0; i < allPlayers.Count; i++) {
			Destroy(allPlayers[i].gameObject);
		}
		players.Clear();
		allPlayers.Clear();
		goalKeeper = null;
		currentPlayer = null;
		currentMovable = null;
	}

	public TeamSide getSide() {
		return side;
	}

	public bool isPlayer() {
		return type == TeamType.PLAYER;
	}

	/// <summary>
	/// Idle wandering is allowed only while the arena plays.
	/// </summary>
	public bool isPlaying() {
		return environment.isPlaying();
	}

	public int getScore() {
		return score;
	}

	public void increaseScore() {
		score++;
	}

	public void setShirtIndex(int i) {
		shirtIndex = i;
	}

	#region PLAYERS

	/// <summary>
	/// Field players only, from defender to forward: the last is the most advanced.
	/// </summary>
	public List<Player> getPlayers() {
		return players;
	}

	/// <summary>
	/// Field players, then the keeper.
	/// </summary>
	public List<Player> getAllPlayers() {
		return allPlayers;
	}

	public Player getGoalKeeper() {
		return goalKeeper;
	}

	public int getPlayerIndex(Player pl) {
		return allPlayers.IndexOf(pl);
	}

	public Player getCurrentPlayer() {
		return currentPlayer;
	}

	public void setCurrentPlayer(Player pl) {
		currentPlayer = pl;
	}

	public bool ownsBall() {
		return currentPlayer != null && currentPlayer.ownsBall();
	}

	public void setBall(Ball b) {
		currentPlayer.setBall(b);
	}

	/// <summary>
	/// The keeper for a goal kick, otherwise the most advanced player, who kicks off.
	/// </summary>
	public void setFirstPlayer(bool goalKeeperFirst) {
		currentPlayer = goalKeeperFirst ? goalKeeper : players[players.Count - 1];
	}

	/// <summary>
	/// The defender the user steers; the previous one stops being steered.
	/// </summary>
	public void setCurrentMovable(Player pl) {
		if (currentMovable != null && currentMovable != pl && currentMovable.isMovable()) {
			currentMovable.setAimingMove(false);
		}
		currentMovable = pl;
	}

	public bool hasAimingMovableGoalKeeper() {
		return currentMovable != null && currentMovable == goalKeeper && goalKeeper.isMovable();
	}

	public void stopCurrent() {
		if (currentMovable != null && currentMovable.isMovable()) {
			currentMovable.stopRunning();
			currentMovable.setAimingMove(false);
		}
		currentMovable = null;
	}

	public void stopAttacking() {
		for (int i = 0; i < allPlayers.Count; i++) {
			allPlayers[i].endAttack();
		}
	}

	public void healPlayers() {
		for (int i = 0; i < allPlayers.Count; i++) {
			allPlayers[i].endFoul();
		}
	}

	public void setPlayersReady(bool flag) {
		for (int i = 0; i < allPlayers.Count; i++) {
			allPlayers[i].setReady(flag);
		}
	}

	public void reinitPlayers() {
		for (int i = 0; i < allPlayers.Count; i++) {
			allPlayers[i].reinit();
		}
	}

	public void savePlayersPositions() {
		for (int i = 0; i < allPlayers.Count; i++) {
			allPlayers[i].savePosition();
		}
	}

	public void goToSavedPositions(float speed) {
		for (int i = 0; i < allPlayers.Count; i++) {
			allPlayers[i].goToSavedPos(speed);
		}
	}

	/// <summary>
	/// The walk-in: every player starts at the entrance and walks to his place in the line.
	/// </summary>
	public void setTeamGoTo(Vector3 entrance, List<Vector3> positions) {
		for (int i = 0; i < allPlayers.Count; i++) {
			allPlayers[i].transform.position = entrance;
			allPlayers[i].goTo(positions[i], RunToSpotType.INITIAL, 0f);
		}
	}

	/// <summary>
	/// The shoot-out line-up: out of play, as Environment.backPenaltyPlayer sends them back, so
	/// nobody fouls the kicker on his way to the spot.
	/// </summary>
	public void setTeamGoTo(List<Vector3> positions, RunToSpotType runType, float speed) {
		for (int i = 0; i < allPlayers.Count; i++) {
			allPlayers[i].setReady(false);
			allPlayers[i].goTo(positions[i], runType, speed);
		}
	}

	/// <summary>
	/// Shooters take turns from the most advanced field player back.
	/// </summary>
	public Player getNextPenaltyPlayer() {
		Player pl = players[players.Count - 1 - penaltyIndex % players.Count];
		penaltyIndex++;
		return pl;
	}

	#endregion

	#region GOAL

	/// <summary>
	/// br is this team's own goal; the keeper is put on his spot in front of it.
	/// </summary>
	public void placeGoalKeeper(Bramka br) {
		bramka = br;
		goalKeeper.transform.position = br.getGoalKeeperPosition();
	}

	public Bramka getBramka() {
		return bramka;
	}

	public Vector3 getGoalKeeperDefaultPosition() {
		return bramka.getGoalKeeperPosition();
	}

	/// <summary>
	/// A random point in this team's goal area (goalKeeperField[0] top-left, [1] bottom-right),
	/// in its left half when left is set.
	/// </summary>
	public Vector3 getRandomBramkaFieldPosition(bool left) {
		Vector3 a = bramka.goalKeeperField[0].position, b = bramka.goalKeeperField[1].position;
		float mid = (a.x + b.x) / 2f;
		float x = left ? a.x + Random.value * (mid - a.x) : mid + Random.value * (b.x - mid);
		return new Vector3(x, 0f, b.z + Random.value * (a.z - b.z));
	}

	/// <summary>
	/// The nearest field player that is not fouled. Field players don't run into either goal area
	/// (fields given as top-left and bottom-right corners): a point in this team's own area goes
	/// to the keeper when includeGoalKeeper is set and he can run, else to nobody (null, dist
	/// infinite).
	/// </summary>
	public Player getNearestPlayer(Vector3 pos, out float dist, Transform[] topGoalField, Transform[] bottomGoalField, bool includeGoalKeeper = true) {
		dist = Mathf.Infinity;
		bool inTop = Environment.isPointInRect(pos, topGoalField[0].position, topGoalField[1].position);
		bool inBottom = Environment.isPointInRect(pos, bottomGoalField[0].position, bottomGoalField[1].position);
		if (inTop || inBottom) {
			bool own = side == TeamSide.TOP ? inTop : inBottom;
			if (own && includeGoalKeeper && goalKeeper.canRun()) {
				dist = Vector3.Distance(pos, goalKeeper.transform.position);
				return goalKeeper;
			}
			return null;
		}
		Player res = null;
		for (int i = 0; i < players.Count; i++) {
			float d = Vector3.Distance(pos, players[i].transform.position);
			if (!players[i].isFouled() && d < dist) {
				dist = d;
				res = players[i];
			}
		}
		return res;
	}

	/// <summary>
	/// The nearest player, not fouled, standing between the attacker and this team's goal.
	/// </summary>
	public Player getNearestBlockingPlayer(Player attacker) {
		float az = attacker.transform.position.z, gz = bramka.transform.position.z, min = Mathf.Infinity;
		Player res = null;
		for (int i = 0; i < players.Count; i++) {
			Vector3 p = players[i].transform.position;
			float d = Vector3.Distance(p, attacker.transform.position);
			if (!players[i].isFouled() && (p.z - az) * (gz - p.z) >= 0f && d < min) {
				min = d;
				res = players[i];
			}
		}
		return res;
	}

	#endregion

	#region STATS

	/// <summary>
	/// The computer's figures when the computer plays this team.
	/// </summary>
	public TeamStats getCurrentStats() {
		return isPlayer() ? playerStats : aiStats;
	}

	public float getMinAttackToSlideTime() {
		return getCurrentStats().minAttackToSlideTime;
	}

	// Bars in 0..1: attack from the shot strength, defence from the players' speed under control,
	// the keeper from his save odds (Player.init: max(input/2-0.3, 0.5), full at about 2.6).
	public float getAttackStats(bool playerTeam) {
		return Mathf.Clamp01((playerTeam ? playerStats : aiStats).shootStrength / 10f);
	}

	public float getDefenseStats(bool playerTeam) {
		return Mathf.Clamp01((playerTeam ? playerStats : aiStats).getPlayersInput() / 3f);
	}

	public float getGoalKeeperStats(bool playerTeam) {
		return Mathf.Clamp01(Mathf.Max((playerTeam ? playerStats : aiStats).getGoalKeeperInput() / 2f - 0.3f, 0.5f));
	}

	public float getTeamTotalStats(bool playerTeam) {
		return (getAttackStats(playerTeam) + getDefenseStats(playerTeam) + getGoalKeeperStats(playerTeam)) / 3f;
	}

	#endregion

	#region KITS

	public SkinGenerator getSkinGenerator() {
		return environment.getSkinGenerator();
	}

	public GameObject getTracePrefab() {
		return environment.getTracePrefab();
	}

	public ElementSkin getShirtSkin(int i) {
		return shirtSkins[i];
	}

	public ElementSkin getLegsSkin(int i) {
		return legsSkins[i];
	}

	public ElementSkin getCurrentShirtSkin() {
		return shirtSkins[shirtIndex];
	}

	public ElementSkin getCurrentLegSkin() {
		return legsSkins[shirtIndex];
	}

	public Color getCurrentNumberColor() {
		return numberColors[shirtIndex];
	}

	/// <summary>
	/// The user's keeper wears the chosen goalie card; the computer's keeper the team's own kit with
	/// the default gloves.
	/// </summary>
	public ElementSkin getCurrentGoalKeeprSkin() {
		return isPlayer() ? environment.getGoalKeeperShirt() : goalKeeperShirt;
	}

	public ElementSkin getCurrentGoalLegSkin() {
		return isPlayer() ? environment.getGoalKeeperLegs() : goalKeeperLegs;
	}

	public ElementSkin getCurrentGoalKeeperGolves() {
		return isPlayer() ? environment.getGoalKeeperGloves() : environment.getGoalKeeperDefaultGloves();
	}

	#endregion

	#region PLAYER EVENTS

	public void notifyPlayerReachedDest(Player pl, RunToSpotType runType) {
		environment.notifyPlayerReachedDest(pl, runType);
	}

	public void handlePlayerGotBall(Player pl) {
		environment.handlePlayerTakesBall(pl);
	}

	public void handleFouled(Player newOwner, Player fouled, bool takesBall) {
		environment.handleFouled(newOwner, fouled, takesBall);
	}

	#endregion
}
