using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The start of the game: owns the match (clock, input, aiming, camera, sounds, replays) and hands
/// the menus, the shop and the purchases to GUIController and the purchaser.
/// </summary>
public class GameEngine : MonoBehaviour, InAppsListener {

	public static GameEngine instance;

	// Layers of the scene: the pitch plane, the ball's trigger, the foul and slide colliders, and
	// the mask of the scrolled bars' colliders.
	public static int touchColliderLayer = 8;
	public static int ballColliderLayer = 9;
	public static int foulColliderLayer = 10;
	public static int wslizgColliderLayer = 11;
	public static int touchScrollMask = 1 << 12;
	public static string sharingUrl = "";

	public GUIController guiController;
	public SkinGenerator skinGenerator;
	public ElementSkin defaultGloves;
	public Purchaser purchaser;
	public Camera cam;
	public PlayerStats playerStats;
	public CardsContainer cardsContainer;

	public Environment environment;
	public Ball ball;
	public Player playerPrefab;
	public TeamHandler playerHandler;
	public AITeamHandler aiHandler;
	public Crosshair crosshair;
	public FollowCamera followCamera;
	public TimerObject timer;
	public Sedzia sedzia;
	public SoundBank[] soundBanks;
	public SoundBank[] musicBanks;
	public ReplaysManager replays;
	public GifCapturer gifCapturer;
	public SwitchObject backgrounds;
	public List<ContinentTeams> continents;

	// Game seconds of each time phase, in TimePhase order.
	public float[] phaseTimes = new float[]{ 120f, 10f, 30f, 5f };
	public float focusSpeed = 2f;
	public float defaultZoom = 5f;
	public float cornerZoom = 7f;
	public float restartTimeout = 3f;
	public float endTimeout = 3f;
	public int penaltiesInRound = 5;

	protected GameState state;
	protected TimePhase timePhase;
	protected float phaseStart;
	protected bool needsWinner;
	protected Team playerTeam, opponentTeam;
	protected Player aimingPlayer;
	protected Player movablePlayer;
	protected bool waitingForShot;
	protected bool penaltyGoalieInput;
	protected List<ShootState>[] penaltyKicks;
	protected int[] scoreBeforePenalties = new int[2];
	protected string lastMessage;
	protected GameObject ballLook;

	void Awake() {
		instance = this;
		playerStats.loadPrefs();
		purchaser = new Purchaser(this);
		for (int i = 0; i < soundBanks.Length; i++) {
			soundBanks[i].init();
		}
		for (int i = 0; i < musicBanks.Length; i++) {
			musicBanks[i].init();
		}
	}

	void Start() {
		sedzia.init();
		guiController.init(this);
		purchaser.init();
		playMusic(MusicType.MENU);
	}

	#region MATCH FLOW

	/// <summary>
	/// The menus call this once both teams and their kits are chosen. A friendly match may end in a
	/// draw; a match that needs a winner goes on to extra time and penalties.
	/// </summary>
	public void startMatch(Team player, Team opponent, float minDifficulty, float maxDifficulty, bool winnerNeeded = false) {
		playerTeam = player;
		opponentTeam = opponent;
		needsWinner = winnerNeeded;
		state = GameState.WAITING_FOR_START;
		aimingPlayer = null;
		movablePlayer = null;
		waitingForShot = false;
		penaltyGoalieInput = false;

		environment.init(this);
		ball.init(this);
		ball.setReadyToPlay();
		applyChosenBall();
		playerTeam.initForMatch(environment, TeamSide.BOTTOM, TeamType.PLAYER, playerPrefab, environment.getPlayersForTeam());
		opponentTeam.initForMatch(environment, TeamSide.TOP, TeamType.AI, playerPrefab, environment.getPlayersForAITeam());
		playerHandler.setTeam(playerTeam);
		playerHandler.setCamera(cam);
		aiHandler.setTeam(opponentTeam);
		aiHandler.init(environment);
		// The handler scales its aiming times by the factors, so a harder match means shorter times.
		aiHandler.initFromTeam(opponentTeam, 1f - minDifficulty, 1f - maxDifficulty);
		playerHandler.reset();
		aiHandler.reset();
		crosshair.reset(environment.boardCenter.position);

		environment.setTeams(playerTeam, opponentTeam, ball, true);
		followCamera.setZoomSize(defaultZoom);
		followCamera.focusCenter(environment.boardCenter.position, focusSpeed);
		playMusic((MusicType)getContinentIndex(playerTeam));
		showMessage("KICK OFF!", 2f);
	}

	public void onGameStarted() {
		state = GameState.PLAYING;
		timePhase = TimePhase.BASE_TIME;
		phaseStart = Time.time;
		timer.startRotating(phaseTimes[(int)TimePhase.BASE_TIME]);
		replays.handleStart(false, playerStats.getCapturing());
		playWhistle();
		focusPlayerWithBall(environment.getPlayerWithBall());
	}

	public GeneralEnvironment getCurrentEnvironment() {
		return environment;
	}

	public float getBallSpeedEpsilon() {
		return getCurrentEnvironment().getSpeedEpsilon();
	}

	public void handleBallLanded(Ball b) {
		environment.handleBallLanded(b);
	}

	public void handleBallBounced(Ball b) {
		environment.handleBallBounced(b);
	}

	public GameState getState() {
		return state;
	}

	public string getLastMessage() {
		return lastMessage;
	}

	protected bool isMatchRunning() {
		return state == GameState.PLAYING || state == GameState.EXTRA_TIME;
	}

	void Update() {
		if (state == GameState.MAIN_MENU || state == GameState.ENDED || state == GameState.WAITING_FOR_START) {
			return;
		}
		if (waitingForShot && !ball.isOwned()) {
			// The kick leaves the foot a moment after shootBall; from then on the ball is in flight.
			waitingForShot = false;
			environment.setBallFlying();
			environment.handleGoPlayersTo(ball.getDestination());
			environment.setReadyForAimPlayer(ball.getDestination());
		}
		if (replays.captureType == CaptureType.GIF) {
			gifCapturer.handleCapturing(playerStats.getCapturing() && state != GameState.PAUSED);
		}
		if (state == GameState.PENALTIES) {
			handlePenaltyGoalie();
			handleAiming();
			return;
		}
		if (!isMatchRunning() && state != GameState.SCORED && state != GameState.BALL_OUT) {
			return;
		}
		timer.handleRotation();
		environment.updateEnvironment(getMatchFactor());
		handleAiming();
		handleMovable();
		if (isMatchRunning()) {
			handleClock();
		}
	}

	/// <summary>
	/// Share of the regular time already played, 0 at the kick-off and 1 at its end.
	/// </summary>
	protected float getMatchFactor() {
		float played = Time.time - phaseStart;
		if (timePhase == TimePhase.BASE_TIME) {
			return Mathf.Clamp01(played / phaseTimes[(int)TimePhase.BASE_TIME]);
		}
		return 1f;
	}

	protected void handleClock() {
		if (Time.time - phaseStart < phaseTimes[(int)timePhase]) {
			return;
		}
		phaseStart = Time.time;
		if (timePhase == TimePhase.BASE_TIME || timePhase == TimePhase.BASE_EXTRA_TIME) {
			timePhase++;
			return;
		}
		bool draw = playerTeam.getScore() == opponentTeam.getScore();
		if (draw && needsWinner && timePhase == TimePhase.BASE_ADDITION) {
			timePhase = TimePhase.BASE_EXTRA_TIME;
			state = GameState.EXTRA_TIME;
			timer.startRotating(phaseTimes[(int)TimePhase.BASE_EXTRA_TIME]);
			playWhistle();
			showMessage(getLabel(LabelType.EXTRA_TIME), 2f);
			return;
		}
		if (draw && needsWinner) {
			startPenalties();
			return;
		}
		endMatch();
	}

	protected string getLabel(LabelType t) {
		return t.ToString().Replace('_', ' ') + "!";
	}

	protected void endMatch() {
		state = GameState.ENDED;
		playWhistle();
		environment.handleMatchEnd();
		crosshair.reset(ball.transform.position);
		replays.handleEnd();
		MatchStats stats = new MatchStats();
		stats.playerTeam = playerTeam;
		stats.opponentTeam = opponentTeam;
		stats.shotGoals = playerTeam.getScore();
		stats.lostGoals = opponentTeam.getScore();
		if (penaltyKicks != null) {
			// The shoot-out decides the winner; the score shown is the one after extra time.
			stats.playerWon = stats.shotGoals - scoreBeforePenalties[0] > stats.lostGoals - scoreBeforePenalties[1];
			stats.shotGoals = scoreBeforePenalties[0];
			stats.lostGoals = scoreBeforePenalties[1];
		} else {
			stats.playerWon = stats.shotGoals > stats.lostGoals;
		}
		LabelType label = stats.playerWon ? LabelType.WINNER : (stats.shotGoals == stats.lostGoals && penaltyKicks == null ? LabelType.DRAW : LabelType.LOSER);
		showMessage(getLabel(label), endTimeout);
		StartCoroutine(scheduledMatchEnd(stats));
	}

	IEnumerator scheduledMatchEnd(MatchStats stats) {
		yield return new WaitForSeconds(endTimeout);
		// The ball may hang on a holder, which goes with his team's players.
		ball.transform.parent = environment.transform;
		playerTeam.clearPlayers();
		opponentTeam.clearPlayers();
		penaltyKicks = null;
		state = GameState.MAIN_MENU;
		playMusic(MusicType.MENU);
		guiController.onMatchEnded(stats);
	}

	#endregion

	#region AIMING AND INPUT

	public Player getAimingPlayer() {
		return aimingPlayer;
	}

	/// <summary>
	/// The handler of the team with the ball starts the aim, drags it and shoots; the user's
	/// handler reads the touch, the computer's decides by itself.
	/// </summary>
	protected void handleAiming() {
		Player holder = environment.getPlayerWithBall();
		bool canAim = environment.canBeMoved() || environment.shouldHandlePenalty();
		if (holder == null || !canAim || !holder.canBeMoved()) {
			if (crosshair.isAiming()) {
				crosshair.reset(ball.transform.position);
			}
			return;
		}
		TeamHandler handler = holder.getTeam().isPlayer() ? playerHandler : aiHandler;
		if (!crosshair.isAiming() || aimingPlayer != holder) {
			if (handler.shouldStartAim()) {
				handler.getAimDirection(holder, crosshair.touchPosDestFactor);
				startAim(holder, handler);
			}
			return;
		}
		crosshair.handleAiming(handler.getAimStart(holder));
		if (handler.shootStart()) {
			Vector3 dest = crosshair.getDestination();
			crosshair.reset(holder.transform.position);
			holder.shootBall(dest);
			waitingForShot = true;
			followCamera.followTransform(ball.transform);
			replays.handleNewAction(Time.time);
		}
	}

	protected void startAim(Player holder, TeamHandler handler) {
		aimingPlayer = holder;
		holder.setAiming();
		crosshair.startAiming(handler.getAimStart(holder), holder.transform, holder.getTeam().isPlayer());
	}

	/// <summary>
	/// A user still holding the touch when his player receives the ball shoots first time: the aim
	/// starts at once and the camera is not refocused. A holder who cannot be moved does not.
	/// </summary>
	public bool checkShootFromFirst(Player pl) {
		if (!pl.getTeam().isPlayer() || !Input.GetMouseButton(0) || !environment.isPlaying() || !pl.canBeMoved()) {
			return false;
		}
		startAim(pl, playerHandler);
		return true;
	}

	public void notifyCurrentMovableChanged(Player pl) {
		movablePlayer = pl;
	}

	/// <summary>
	/// The defender the user steers walks toward the point his touch marks.
	/// </summary>
	protected void handleMovable() {
		if (movablePlayer == null || !movablePlayer.isMovable()) {
			return;
		}
		if (!environment.canBeMoved() || !movablePlayer.canBeMoved() || movablePlayer.isGoalKeeper()) {
			return;
		}
		Vector3 dir = movablePlayer.getAimedMovePosition() - movablePlayer.transform.position;
		dir.y = 0;
		if (dir.magnitude > 0.1f) {
			dir.Normalize();
			movablePlayer.move(dir);
		} else {
			movablePlayer.stopMove();
		}
	}

	public void onBallTaken(Player pl) {
		playerHandler.reset();
		aiHandler.reset();
		if (crosshair.isAiming() && aimingPlayer != pl) {
			crosshair.reset(pl.transform.position);
		}
		if (pl.getTeam().isPlayer() && movablePlayer != null) {
			if (movablePlayer != pl) {
				movablePlayer.setAimingMove(false, null, 0);
			}
			movablePlayer = null;
		}
		replays.handleNewAction(Time.time);
	}

	public void handleFouled(Player newOwner, Player fouled, bool takesBall) {
		playFouledAudio();
		followCamera.playShake(0.5f);
		if (takesBall) {
			environment.handlePlayerTakesBall(newOwner);
		}
	}

	#endregion

	#region GOALS, OUTS AND PENALTIES

	public void handleScored(Team scoringTeam) {
		playWhistle();
		// Goal footage is marked only while capturing is on.
		if (playerStats.getCapturing()) {
			replays.handleGoal(Time.time);
			if (replays.captureType == CaptureType.GIF) {
				gifCapturer.setCapture(onGifReady);
			}
		}
		followCamera.playShake(1f);
		if (state == GameState.PENALTIES) {
			recordPenalty(scoringTeam, ShootState.SHOT);
			return;
		}
		state = GameState.SCORED;
		showMessage("GOAL! " + playerTeam.getScore() + " : " + opponentTeam.getScore(), restartTimeout);
		StartCoroutine(scheduledReinit(restartTimeout, !scoringTeam.isPlayer(), false));
	}

	/// <summary>
	/// The end of the match shares its goal footage, titled with the teams and the score.
	/// </summary>
	public void shareReplay(MatchStats stats) {
		if (replays.hasVideo()) {
			replays.share(stats.playerTeam.teamName + " " + stats.shotGoals + " : " + stats.lostGoals + " " + stats.opponentTeam.teamName);
		}
	}

	protected void onGifReady() {
		Debug.Log("Gif ready " + gifCapturer.getGifPath());
	}

	public void handleReinit(string msg, OutType type, Team lostBallTeam) {
		state = GameState.BALL_OUT;
		showMessage(msg, 1.5f);
		StartCoroutine(scheduledReinit(1.5f, !lostBallTeam.isPlayer(), true));
	}

	IEnumerator scheduledReinit(float t, bool playerOwnsBall, bool goalKeeper) {
		yield return new WaitForSeconds(t);
		if (state == GameState.SCORED || state == GameState.BALL_OUT) {
			state = timePhase >= TimePhase.BASE_EXTRA_TIME ? GameState.EXTRA_TIME : GameState.PLAYING;
			aimingPlayer = null;
			crosshair.reset(ball.transform.position);
			environment.reinit(playerOwnsBall, goalKeeper);
			followCamera.setZoomSize(defaultZoom);
			if (goalKeeper) {
				focusPlayerWithBall(environment.getPlayerWithBall());
			} else {
				followCamera.focusCenter(environment.boardCenter.position, focusSpeed);
			}
		}
	}

	protected void startPenalties() {
		state = GameState.PENALTIES;
		scoreBeforePenalties[0] = playerTeam.getScore();
		scoreBeforePenalties[1] = opponentTeam.getScore();
		penaltyKicks = new List<ShootState>[] { new List<ShootState>(), new List<ShootState>() };
		playWhistle();
		showMessage(getLabel(LabelType.PENALTIES), 2f);
		crosshair.reset(ball.transform.position);
		environment.startPenalties();
	}

	public void onPenaltyReady(bool playerShoots) {
		playerHandler.reset();
		aiHandler.reset();
		aimingPlayer = null;
		penaltyGoalieInput = !playerShoots;
		focusPlayerWithBall(environment.getPlayerWithBall());
	}

	/// <summary>
	/// The user's keeper dives left or right for the side of the screen he touches.
	/// </summary>
	protected void handlePenaltyGoalie() {
		if (penaltyGoalieInput && environment.shouldHandlePenaltyGoalie() && Input.GetMouseButtonDown(0)) {
			penaltyGoalieInput = false;
			environment.handleGoalie(Input.mousePosition.x < Screen.width / 2 ? 0 : 1);
		}
	}

	public void onPenaltyDefended(Team shootingTeam) {
		recordPenalty(shootingTeam, ShootState.MISSED);
	}

	protected void recordPenalty(Team shootingTeam, ShootState result) {
		int side = shootingTeam.isPlayer() ? 0 : 1;
		penaltyKicks[side].Add(result);
		sedzia.showText(result == ShootState.SHOT ? "GOAL!" : "MISSED!", SedziaAnim.SCREAM, result == ShootState.SHOT ? TickState.OK : TickState.FAIL);
		sedzia.hideSedzia(1.5f);
		StartCoroutine(scheduledNextPenalty(restartTimeout, side == 1));
	}

	IEnumerator scheduledNextPenalty(float t, bool playerShootsNext) {
		yield return new WaitForSeconds(t);
		if (isShootOutDecided()) {
			endMatch();
		} else {
			environment.setNextPenalty(playerShootsNext);
		}
	}

	/// <summary>
	/// After five kicks each, or earlier when one side can no longer catch up; then one kick each
	/// until a round ends with a difference.
	/// </summary>
	public bool isShootOutDecided() {
		int pk = penaltyKicks[0].Count, ok = penaltyKicks[1].Count;
		int pg = penaltyKicks[0].FindAll(s => s == ShootState.SHOT).Count;
		int og = penaltyKicks[1].FindAll(s => s == ShootState.SHOT).Count;
		if (pk <= penaltiesInRound && ok <= penaltiesInRound) {
			return pg + penaltiesInRound - pk < og || og + penaltiesInRound - ok < pg;
		}
		return pk == ok && pg != og;
	}

	public List<ShootState> getPenaltyKicks(bool player) {
		return penaltyKicks == null ? null : penaltyKicks[player ? 0 : 1];
	}

	#endregion

	#region CAMERA AND MESSAGES

	public void focusPlayerWithBall(Player pl) {
		followCamera.focusPlayer(pl.transform, pl.isBottomPlayer(), focusSpeed);
	}

	public void focusCorner(Vector3 pos) {
		followCamera.focusPoint(pos, focusSpeed);
		followCamera.zoom(cornerZoom, focusSpeed);
	}

	public void setDefaultZoom() {
		followCamera.zoom(defaultZoom, focusSpeed);
	}

	public void showMessage(string msg, float seconds) {
		lastMessage = msg;
		Debug.Log("Message: " + msg);
		sedzia.showText(msg, SedziaAnim.TALK);
		sedzia.hideSedzia(seconds);
	}

	#endregion

	#region SOUNDS

	protected SoundBank getBank(ClipType type) {
		for (int i = 0; i < soundBanks.Length; i++) {
			if (soundBanks[i].type == type) {
				return soundBanks[i];
			}
		}
		return null;
	}

	protected void playSound(ClipType type) {
		if (playerStats.getSound()) {
			getBank(type).play();
		}
	}

	public void playWhistle() {
		playSound(ClipType.WHISTLE);
	}

	public void playKickAudio() {
		playSound(ClipType.KICK);
	}

	public void playFouledAudio() {
		playSound(ClipType.FOUL);
	}

	public void playWslizgAudio() {
		playSound(ClipType.SLIDE);
	}

	/// <summary>
	/// One music bank per MusicType: the continent's track during a match, MENU in the menus.
	/// </summary>
	public void playMusic(MusicType type) {
		for (int i = 0; i < musicBanks.Length; i++) {
			musicBanks[i].stop();
		}
		if (playerStats.getMusic() && (int)type < musicBanks.Length) {
			musicBanks[(int)type].play();
		}
	}

	#endregion

	#region KITS, SHOP AND PURCHASES

	/// <summary>
	/// The continent whose list holds the team, or ALL for a team of no continent.
	/// </summary>
	protected int getContinentIndex(Team t) {
		for (int i = 0; i < continents.Count; i++) {
			if (continents[i].teams.Contains(t)) {
				return i;
			}
		}
		return (int)MusicType.ALL;
	}

	/// <summary>
	/// The keeper kit of the chosen goalie shirt card: kits are ordered as the shop's cards.
	/// </summary>
	protected PlayerSkin getGoalKeeperKit() {
		int id = cardsContainer.getChosenGoalieShirt();
		int index = cardsContainer.goalieShirts.FindIndex(c => c.cardId == id);
		return skinGenerator.getGoalKeeperSkin(Mathf.Max(index, 0));
	}

	public ElementSkin getCurrentGoalKeeperShirt() {
		return getGoalKeeperKit().shirtSkin;
	}

	public ElementSkin getCurrentGoalKeeperGlove() {
		return getGoalKeeperKit().glovesSkin;
	}

	public ElementSkin getCurrentGoalKeeperLegs() {
		return getGoalKeeperKit().legLeft;
	}

	/// <summary>
	/// The ball wears a copy of the chosen ball card's look.
	/// </summary>
	protected void applyChosenBall() {
		if (ballLook != null) {
			Destroy(ballLook);
		}
		Card card = cardsContainer.getCard(CardType.BALL, cardsContainer.getChosenBallId());
		ballLook = Instantiate(card.gameObject, ball.transform.position, Quaternion.identity);
		ballLook.transform.parent = ball.transform;
	}

	public void switchBackground(int continentIndex) {
		backgrounds.init(continentIndex);
	}

	public void purchaseProduct(ProductsConsumable product) {
		purchaser.purchase(product);
	}

	public void purchaseProduct(ProductsNonConsumable product) {
		purchaser.purchase(product);
	}

	public void watchVideoForMoney(int value) {
		RewardedVideo.Show(watched => {
			if (watched) {
				onMoneyAdded(value);
			}
		});
	}

	/// <summary>
	/// The shop's reward button: a watched video unlocks the card shown.
	/// </summary>
	public void watchVideoForCard() {
		RewardedVideo.Show(watched => {
			if (watched) {
				guiController.shopScreen.unlockCurrentCard();
			}
		});
	}

	public void onMoneyAdded(int val) {
		playerStats.increaseMoney(val);
		guiController.updateMoney();
	}

	public void onNonConsumablePurchased(ProductsNonConsumable product) {
		if (product == ProductsNonConsumable.REMOVE_ADS) {
			playerStats.setHasAds(false);
		}
	}

	public void onPurchaseFail(string mess) {
		lastMessage = mess;
		Debug.Log("Purchase failed: " + mess);
	}

	public void onInAppsInitialised() {
		guiController.onInAppsInitialised();
	}

	public void onPurchasesRestored() {
		lastMessage = "PURCHASES RESTORED";
	}

	public void onPurchasesRestoredFailed() {
		lastMessage = "RESTORE FAILED";
	}

	#endregion
}
