/*
 * Holds the state of one match scene: the player team, an optional opponent team, the ball and an
 * EnvState that gates play. init supplies the GameEngine, and setTeams must follow before any
 * play, since it parents teams and ball under this object, arranges players, gives the ball to one
 * side and binds every out collider back here. Scoring and outs are left to subclasses, while
 * fouls, ball taking and game start pass through here to the engine. Fouls and canBeMoved are
 * refused until handleGameStarted switches the state to PLAYING.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class GeneralEnvironment: MonoBehaviour {

	protected Team playerTeam;
	protected Team opponentTeam;
	protected Ball currentBall;
	/// <summary>
	/// Set false by setBallFlying and true by handleBallLanded.
	/// </summary>
	protected bool ballLanded;

	public Playground playground;
	public OutColliders[] outColliders;
	public Transform boardCenter;
	protected Player playerToTakeBall;

	protected EnvState currentState;
	protected GameEngine gameEngine;
	public EnvironmentType type;

	public int playersForTeam = 10;
	public int playersForAITeam = 10;
	public bool hasTime = true;
	public bool hasGoalKeeper = true;
	public bool hasAIGoalKeeper = true;
	public bool hasAiOpponent = true;


	public float ballSpeedEpsilon = 0.2f;


	public virtual void init(GameEngine ga){
		gameEngine = ga;
	}

	public int getPlayersForTeam(){
	
		return playersForTeam;
	}

	public int getPlayersForAITeam(){
		
		return playersForAITeam;
	}

	public bool shouldHandlePenalty(){
		return currentState == EnvState.PENALTY;
	}

	/// <summary>
	/// Coroutine: does nothing unless run with StartCoroutine, then waits the given seconds before
	/// handleGameStarted.
	/// </summary>
	protected IEnumerator scheduledStartGame(float time){
	
		yield return new WaitForSeconds(time);
		handleGameStarted();
	}

	
	public EnvironmentType getType(){
	
		return type;
	}
	
	public virtual void updateEnvironment(float advanceFactor){
	
		playground.updateState(advanceFactor);
	}

	public void updateAudience(AudienceState st, float time){
	
		playground.updateAudience(st, time);
	}
	

	/// <summary>
	/// Needs setTeams to have run; readies both teams, tolerating a missing opponent, enters
	/// PLAYING, shows the player team's current selection and tells the engine last.
	/// </summary>
	protected virtual void handleGameStarted(){
	
		playerTeam.setPlayersReady(true);
	
		if (opponentTeam != null){

			opponentTeam.setPlayersReady(true);
		}

		currentState = EnvState.PLAYING;

		Player firstPlayer = playerTeam.getCurrentPlayer();
		firstPlayer.showSelection(0);
		
		gameEngine.onGameStarted();
	}

	
	
	public bool ballIsOwned(){
	
		return currentBall.isOwned();
	
	}
	
	public virtual void setReadyForAimPlayer(Vector3 destBallPos){
	
	}

	public virtual void notifyPlayerReachedDest(Player player, RunToSpotType type){
	
	
	}

	public ElementSkin getGoalKeeperShirt(){
	
		return gameEngine.getCurrentGoalKeeperShirt();
	}

	public ElementSkin getGoalKeeperGloves(){
		
		return gameEngine.getCurrentGoalKeeperGlove();
	}

	public ElementSkin getGoalKeeperDefaultGloves(){
		
		return gameEngine.defaultGloves;
	}

	public ElementSkin getGoalKeeperLegs(){
	
		return gameEngine.getCurrentGoalKeeperLegs();
	}

	public virtual void handleMatchEnd(){

		currentState = EnvState.END;
	}

	public virtual Vector3 getGoalKeeperPosition(Team team){
	
		return new Vector3();

	}


	public abstract void handleScored(Bramka br, Ball ball);
	public abstract void handleOut(OutType type, Ball ball);

	public void handleFouled(Player newOwner, Player fouled, bool takesBall = true){
		
		// Fouls outside PLAYING are dropped: no trace is placed and the engine is not told.
		if (!isPlaying()) {
			
			return;
		}
		
		fouled.placeTrace(getTracePrefab());
		gameEngine.handleFouled(newOwner, fouled, takesBall);
	}
	
	public GameObject getTracePrefab(){
	
		return playground.getTracePrefab();
	}

	public SkinGenerator getSkinGenerator(){
	
		return gameEngine.skinGenerator;
	}

	public Ball getBall(){
	
		return currentBall;
	}

	public virtual bool canBeMoved(){
	
		return isPlaying();
	}

	public Team getPlayerTeam(){
	
		return playerTeam;
	}
	
	public Team getOpponentTeam(){
		return opponentTeam;
	}
	
	/// <summary>
	/// Wider than shouldHandlePenalty, which matches PENALTY alone; this also covers both waiting
	/// states.
	/// </summary>
	public bool isPenalty(){
		return currentState == EnvState.PENALTY 
			|| currentState == EnvState.WAIT_FOR_PENALTY
			|| currentState == EnvState.WAIT_FOR_PENALTY_RESULT;
	}
	
	
	public virtual void handleGoPlayersTo(Vector3 pos){
	
	
	}
	
	public virtual void handleBallBounced(Ball ball){
	
	}
	
	/// <summary>
	/// Resets the ball and rearranges players for a restart; both flags are unused in this base
	/// version.
	/// </summary>
	public virtual void reinit(bool playerOwnsBall, bool goalKeeper){
		
		currentBall.setReadyToPlay();
		arrangePlayers(playerTeam.getPlayers(), opponentTeam != null ? opponentTeam.getPlayers() : null);
		
		playerTeam.reinitPlayers();
		
		if (opponentTeam != null) {
			

			opponentTeam.reinitPlayers();
		}
		
	}
	
	/// <summary>
	/// When playerOwnsBall is false this needs an opponent team.
	/// </summary>
	protected void placeOnCenter(bool playerOwnsBall){
	
		if (playerOwnsBall) {
			
			playerTeam.getCurrentPlayer().transform.position = boardCenter.position;
			
			
		} else {
			
			opponentTeam.getCurrentPlayer().transform.position = boardCenter.position;
			
		}
	}
	
	/// <summary>
	/// Delayed form of handlePlayerTakesBall that always uses the non-immediate handover.
	/// </summary>
	public IEnumerator scheduledPlayerTakesBall(Player pl, float timeout){
	
		yield return new WaitForSeconds(timeout);
		handlePlayerTakesBall(pl, false);
	}
	
	
	/// <summary>
	/// The engine hears of the take only after the player is made current and handed the ball.
	/// </summary>
	public virtual void handlePlayerTakesBall(Player pl, bool immediate = false){
		
		pl.setIsCurrentPlayer();
		pl.setBall(currentBall, immediate);
		gameEngine.onBallTaken(pl);
		
	}


	public virtual void setBallFlying(){
	
		ballLanded = false;
		playerToTakeBall = null;
	}

	protected virtual void setMovableForPlayer(Player pl, bool all = false){
		
		
	}

	protected void initOutColliders(){

		for (int i = 0; i < outColliders.Length; i++) {
		
			outColliders[i].init(this);		
		}

	}

	/// <summary>
	/// The player team is checked first; null means neither team owns the ball.
	/// </summary>
	public Player getPlayerWithBall() {

		if (playerTeam.ownsBall()) {
			
			return playerTeam.getCurrentPlayer();
			
		} else if (opponentTeam != null && opponentTeam.ownsBall()) {
			
			return opponentTeam.getCurrentPlayer();
		}
		
		return null;
	}

	/// <summary>
	/// With topTeam null the environment runs with one team, which is why every opponent access
	/// here is guarded; in that case and playerOwnsBall false, no one is given the ball.
	/// </summary>
	public virtual void setTeams(Team bottomTeam, Team topTeam, Ball ball, bool playerOwnsBall = true){
	
		playerTeam = bottomTeam;

		if (topTeam != null) {
			opponentTeam = topTeam;
		
			opponentTeam.transform.parent = transform;

		}

		currentBall = ball;
		
		currentState = EnvState.INITIAL;
		
		playerTeam.transform.parent = transform;
		currentBall.transform.parent = transform;

		arrangePlayers(playerTeam.getPlayers(), opponentTeam != null ? opponentTeam.getPlayers() : null);
		playerTeam.setFirstPlayer(false);
		
		if (opponentTeam != null){
			opponentTeam.setFirstPlayer(false);
		}

		if (playerOwnsBall) {
			playerTeam.setBall(currentBall);
			Player current = playerTeam.getCurrentPlayer();
			current.hideSelection();
		} else if (opponentTeam != null) {
			
			opponentTeam.setBall(currentBall);
		}
		
		// Bound last, so out colliders have no environment before setTeams.
		initOutColliders();
	}

	protected virtual void arrangePlayers(List<Player> playerPlayers, List<Player> opponentPlayers){
	
		
	}

	public float getSpeedEpsilon(){
	
		return ballSpeedEpsilon;
	}

	/// <summary>
	/// Anything other than playerTeam, null included, maps to playerTeam; with no opponent,
	/// playerTeam maps to null.
	/// </summary>
	protected Team getOppositeTeam(Team t){
	
		if (t == playerTeam) {
			return opponentTeam;
		}
		
		return playerTeam;
	}

	public virtual void handleBallLanded(Ball bl){
	
		ballLanded = true;
	}

	public bool isPlayerTeam(Team team){
	
		return team == playerTeam;
	}

	public bool isPlaying(){
	
		return currentState == EnvState.PLAYING;
	}

}
