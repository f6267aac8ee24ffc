/*
 * Drives one footballer on the pitch. Update calls handleRunning every frame. It moves the player
 * along a straight path set by goTo; when no path is active it heals fouls, starts deferred moves
 * queued by scheduleGoToCustomPosition and queues idle wandering. Movement, the Spine animation
 * name in currentAnimation and the facing side are shared state that many methods rewrite
 * together, so playCurrentAnimation and applyCurrentSide follow most changes. Ball pickup, fouls
 * and slides start in the trigger callbacks and are settled through the owning Team, which is also
 * told when a run ends. init must run before play, because reinit and applyCurrentSide need the
 * team and skin it sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/* Class handles player behaviour. One prefab instance of Player class represents single player on the field. */
public class Player : MonoBehaviour {

	/// <summary>
	/// Defaults only; init overwrites all three. playerSpeed is the default AI run speed in goTo,
	/// and failed saves in shouldMakeParada lower it. inputSpeed drives direct input moves, slides
	/// and keeper dives.
	/// </summary>
	protected float shootStrength = 7.0f;
	protected float playerSpeed = 2.0f;
	protected float inputSpeed = 2.0f;

	public float playerHeight = .65f; // player body center coordinate Y
	public float yepsilon = .05f; // player Y consider threshold
	public float touchXMargin = .25f; // player touch touch area addition in X axes

	/// <summary>
	/// setWatchAt ignores targets within 0.3 units of the player's z, and it flips the side at most
	/// once per 0.3 s, measured from lastChangeTime.
	/// </summary>
	protected float watchEpsilon = .3f;
	protected float watchTimeout = .3f;


	protected Ball ball;

	public SkeletonAnimation animatedModel;

	/// <summary>
	/// Animation names are passed straight to the Spine state. Only idleAnimation and runAnimation
	/// loop; playCurrentAnimation plays every other name once.
	/// </summary>
	protected string idleAnimation = "spoczynek";
	protected string runAnimation = "bieganie";
	protected string kickAnimation = "strzal";
	protected string ballTakeAnimation = "przyjecie";
	protected string outIdleAnimation = "spoczynek";
	protected string outThrowAnimation = "strzal";
	protected string fouledAnimation = "upadek";
	protected string wslizgAnimation = "wslizg";
	protected string rzutAnimation = "parada_bram";

	/// <summary>
	/// playHappy compares the chosen entry with index 1 to decide whether the celebration also
	/// slides the player sideways.
	/// </summary>
	protected string[] happyAnimations = new string[] { "salto", "bieganie_poslizg" };

	/// <summary>
	/// Compared by string equality to decide looping and to avoid restarting an animation that is
	/// already playing.
	/// </summary>
	protected string currentAnimation = "spoczynek";

	protected float attackMoveSpeed = 3f;

	/// <summary>
	/// While attacking, goTo ignores distance and uses this travel time, halved for keepers.
	/// </summary>
	protected float attackTime = 3f;
	/// <summary>
	/// Base heal delay; setFouled adds up to 2 s at random, so a foul lasts 3 to 5 s with these
	/// values.
	/// </summary>
	protected float fouledTimeout = 3f;
	/// <summary>
	/// For 0.5 s after wslizgTime, hasWslizk stays true and neither move nor stopMove changes the
	/// animation.
	/// </summary>
	protected float wslizgTimeout = .5f;

	protected float goalKeeperBackTimeout = 1f;

	/// <summary>
	/// Speed stored by scheduleGoToCustomPosition and used by handleNextStep when the deferred run
	/// starts.
	/// </summary>
	protected float scheduledSpeed = 1f;
	/// <summary>
	/// Re-rolled on each arrival by getIdleTimeout to idleMin..2*idleMin (2 to 4 s). It is the
	/// pause before the next scheduled or idle move.
	/// </summary>
	protected float idleTimeout = 1f;
	protected float idleMin = 2f;
	protected float idleRad = .75f;

	/// <summary>
	/// A foul pushes the player 0.5 to 0.7 units away from the fouler at speed 1.4.
	/// </summary>
	protected float foulSpeed = 1.4f;
	protected float foulDist = .5f;
	protected float foulRandom = .2f;

	/// <summary>
	/// Slide speed is slideSpeed times inputSpeed; with inputSpeed 4 that is 2 units per second.
	/// </summary>
	protected float slideSpeed = 0.5f;
	protected float aiSlide = 0.5f;

	protected bool canBeHealed = true;

	/// <summary>
	/// moveSpeed is the fraction of the path per second, so multiplying by 1.1 shortens the
	/// remaining travel time. For example, a 2 s run (0.5) becomes 0.55.
	/// </summary>
	protected float speedUpFactor = 1.1f;

	/// <summary>
	/// Every trace instance is destroyed this many seconds after it is placed, even if it was
	/// detached from the player.
	/// </summary>
	protected float traceTimeout = 10f;

	protected float goalKeeperJumpDiff = .3f;

	protected float jumpDelta = .1f;
	protected float jumpSpeed = 6f;

	/// <summary>
	/// Starts at -1 so canRun is true from the start of play.
	/// </summary>
	protected float lastJumpTime = -1f;

	// skin gernerator (provides skins for shirts and pants)
	protected SkinGenerator skinGenerator;

	protected Team currentTeam;
	protected PlayerState currentState;
	protected TeamSide currentSide;
	/// <summary>
	/// Not a distance rate: 1 divided by the travel time. moveTime grows by it each second from 0
	/// to 1 along startPos to destPos.
	/// </summary>
	protected float moveSpeed;

	protected bool running;
	protected Vector3 startPos;
	protected Vector3 destPos;
	protected float moveTime;

	protected float lastChangeTime;

	protected float lastShootTime;

	protected bool endNotification;

	protected PlayerType playerType;

	/// <summary>
	/// When set, handleRunning retargets goTo toward this transform every frame.
	/// </summary>
	protected Transform followedTransform;

	// player skin
	protected string topSkinName;
	protected string bottomSkinName;

	public ScaledObject scaledSelection;

	protected bool outThrow;
	protected bool attacking;

	protected bool fouled;

	/// <summary>
	/// These colliders are switched on and off together by colliderReady. handleCollid tells them
	/// apart by the layer of the object that was hit.
	/// </summary>
	public Collider ballCollider;
	public Collider foulCollider;
	public Collider hitCollider;

	public Collider slideCollider;

	/// <summary>
	/// Set by startAttack. attackTimeout is how long the attacker waits before chasing the followed
	/// transform.
	/// </summary>
	protected float startAttackTime;
	protected float attackTimeout;

	protected Rigidbody myRigidbody;

	/// <summary>
	/// Set by playHappy. Until reinit it blocks idle and deferred moves, and it makes arrivals keep
	/// the current animation.
	/// </summary>
	protected bool scored;

	protected float currentFouledTimeout;
	protected float fouledTime;

	protected float wslizgTime;

	// bones where skin elements are attached
	public Transform shirtPosition;
	public Transform headPosition;
	public Transform leftLegPosition;
	public Transform rightLegPosition;

	protected GameObject[] topObjects;
	protected GameObject[] bottomObjects;

	/// <summary>
	/// needGoTo, newStepTime, runType, destPos and scheduledSpeed together form the single pending
	/// deferred move. Scheduling a new one replaces the old one.
	/// </summary>
	protected bool needGoTo;
	protected float newStepTime;
	protected RunToSpotType runType;
	protected float lastStopTime;
	/// <summary>
	/// Anchor saved by savePosition. Idle wandering and goToSavedPos measure from it.
	/// </summary>
	protected Vector3 currentPosition;

	protected bool movable;

	protected bool sliding;
	protected bool shouldAttack;

	public Transform traceLocation;
	protected GameObject currentTrace;

	// --------------------------------------------------------------

	public GameObject numberObject;
	public SpriteText playerNumber;
	public SpriteText shirtNumber;

	/// <summary>
	/// Index 0 marks the ball owner and 1 the move-aiming selection; -1 hides all of them.
	/// </summary>
	public GameObject[] selections;
	public PackedSprite[] selectionSprites;
	public AimingMove aimingMove;

	public Color selectionBallColor = Color.red;
	public Color selectionBallAimingColor = Color.white;
	public Color selectionMoveAimingColor = Color.green;
	public Color selectionMoveColor = Color.blue;

	// --------------------------------------------------------------

	public Transform jumpUpTransform;
	public Transform jumpDownTransform;

	public Transform model;
	public GameObject goalKeeperCollider;

	protected bool jumping;

	protected float jumpTime;

	protected JumpState jumpState;

	/// <summary>
	/// Keeper save odds. currentParadaFactor starts at paradaFactor and drops by paradaDelta on
	/// each save, reaching destParadaFactor after paradaSteps saves. shouldMakeParada then keeps it
	/// from going below 0.4.
	/// </summary>
	protected float paradaFactor;
	protected float grabFactor;
	protected float destParadaFactor;
	protected float currentParadaFactor;
	protected float paradaDelta;

	protected int paradaSteps = 10;

	protected Vector3 penaltySavedPos;

	/// <summary>
	/// handleIdle does nothing until setReady(true) has run.
	/// </summary>
	protected bool ready;

	/// <summary>
	/// Once set, setBall no longer turns the player back to the team side.
	/// </summary>
	protected bool penaltyGoalie;

	/// <summary>
	/// Set by every setOutThrow call, even with false, and cleared only when scheduledShoot
	/// releases the ball. isThrowingOut stays true until then.
	/// </summary>
	protected bool fromOutside;

	/// <summary>
	/// All three arrays are indexed by (int)currentSide, so each needs an entry for every TeamSide
	/// value.
	/// </summary>
	public Transform[] ballPositions;
	public Transform[] goalkeeperPositions;
	public Transform[] outThrowPositions;

	public Transform leftRekawica;
	public Transform rightRekawica;

	protected PlayerSkin currentPlayerSkin;

	#region PUBLIC METHODS
	public  bool ownsBall() {
		return ball != null;
	}

	/// <summary>
	/// False while fouled and during a slide or the 0.5 s after one.
	/// </summary>
	public bool canBeMoved() { 
		return !isFouled() && !hasWslizk();
	}

	public bool isFouled() {
		return fouled;
	}

	public Team getTeam() {
		return currentTeam;
	}

	public float getPlayerHeight() {
		return playerHeight;
	}

	public float getYepsilon() {
		return yepsilon;
	}

	public float getTouchXMargin() {
		return touchXMargin;
	}

	/// <summary>
	/// The trace is parented under traceLocation so it moves with the player. endFoul, endWslizg
	/// and reinit later move it to the player's parent so it stays behind.
	/// </summary>
	public void placeTrace(GameObject pref) {
		GameObject trace = GameObject.Instantiate(pref);
		trace.transform.parent = traceLocation;
		trace.transform.localPosition = Vector3.zero;
		currentTrace = trace;
		GameObject.Destroy(trace, traceTimeout);
	}

	/// <summary>
	/// The aiming object is switched on before tracking starts and switched off only after tracking
	/// is stopped. The move selection (index 1) is shown or hidden to match.
	/// </summary>
	public void setAimingMove(bool flag, Transform trackedTransform = null, float minZ = 0) {
		movable = flag;	

		if(flag && !aimingMove.gameObject.activeInHierarchy) {
			aimingMove.gameObject.SetActive(true);
		}

		aimingMove.setTracking(flag, trackedTransform, minZ);

		if(!flag && aimingMove.gameObject.activeInHierarchy) {
			aimingMove.gameObject.SetActive(false);
		}
		if(flag) {
			showSelection(1);
		} else {
			showSelection(-1);
		}
	}

	public Vector3 getAimedMovePosition() {
		return aimingMove.getDestPosition();
	}

	/// <summary>
	/// Releases the ball to the caller. The ball is reparented to the team, the player is pushed
	/// away from the fouler, and ball-related colliders are off until endFoul.
	/// </summary>
	public Ball setFouled(Player pl) {
		needGoTo = false;

		Ball retBall = ball;
		if(ball != null) {
			ball.transform.parent = currentTeam.transform;
		}
		ball = null;
		hideSelection();
		
		
		// With a zero delay the animation starts on a later frame. That coroutine checks fouled
		// again, so a quick heal skips it.
		StartCoroutine(scheduledFoulAnimation(0,pl));
		Vector3 diff = transform.position - pl.transform.position;
		// RunToSpotType.FOULED stops goTo from switching to the run animation. Example: with the
		// player 1 unit right of the fouler, the push target is 0.5 to 0.7 units further right.
		goTo(transform.position + diff.normalized * (foulDist + Random.value * foulRandom), RunToSpotType.FOULED, foulSpeed);
		fouled = true;
		followedTransform = null;

		colliderReady(false);

		fouledTime = Time.time;
		currentFouledTimeout = fouledTimeout + Random.value * 2;
		return retBall;
	}

	public void setReady(bool flag) {
		colliderReady(flag);
		ready = flag;
	}

	/// <summary>
	/// The goalkeeper collider is only touched for keepers; init has already switched it off for
	/// field players.
	/// </summary>
	protected void colliderReady(bool flag) { 
		ballCollider.gameObject.SetActive(flag);
		foulCollider.gameObject.SetActive(flag);
		hitCollider.gameObject.SetActive(flag);
		slideCollider.gameObject.SetActive(flag);

		if(isGoalKeeper()) {
			goalKeeperCollider.gameObject.SetActive(flag);
		}
	}

	public void setCanBeHealed(bool flag) {
		canBeHealed = flag;
	}

	/// <summary>
	/// handleRunning calls this only when no run is active, so the push-back run always finishes
	/// before healing. setCanBeHealed(false) holds the player down indefinitely.
	/// </summary>
	protected void checkHealed() { 
		if(canBeHealed && fouled && Time.time - fouledTime > currentFouledTimeout) {
			endFoul();
		}
	}

	#endregion

	#region FOULED_METHODS

	protected IEnumerator scheduledFoulAnimation(float time, Player foulingPl){
		yield return new WaitForSeconds(time);
		if(fouled) {
			GameEngine.instance.playFouledAudio();
			currentAnimation = fouledAnimation;
			playCurrentAnimation();
			setFlip(foulingPl.transform.position);
		}
	}

	/// <summary>
	/// FlipX becomes true when pos is to the right of the player; inverse swaps the result.
	/// performParada uses inverse when flipping toward its dive target.
	/// </summary>
	protected void setFlip(Vector3 pos, bool inverse = false)
	{
		if (pos.x > transform.position.x) {
			animatedModel.skeleton.FlipX = !inverse;
		}
		else {
			animatedModel.skeleton.FlipX = inverse;
		}
	}
		
	#endregion 

	#region GOALKEEPER_METHODS

	/// <summary>
	/// Each save makes later saves less likely. Each miss slows the player by 0.05 while
	/// playerSpeed is above 1, so the speed floor sits just under 1.
	/// </summary>
	public bool shouldMakeParada() { 
		bool ret = Random.value < currentParadaFactor;
		if(ret) {
			currentParadaFactor -= paradaDelta;
			if(currentParadaFactor < 0.4f) {
				currentParadaFactor = 0.4f;
			}
		}
		else if (playerSpeed > 1f) {
			playerSpeed -= 0.05f;
		}
		return ret;
	}

	/// <summary>
	/// The dive covers 40 to 100% of the distance to pos, capped at 1.2 units. For a ball 2 units
	/// away the raw 0.8 to 2.0 is clamped to at most 1.2. GOALKEEPING keeps goTo from playing the
	/// run animation, and lastJumpTime blocks canRun for 0.8 s.
	/// </summary>
	public void performParada(Vector3 pos) {
		Vector3 diff = pos - transform.position;
		float mag = diff.magnitude;

		mag = (0.4f + Random.value * 0.6f) * mag;
		mag = Mathf.Clamp(mag, 0, 1.2f);
		diff.Normalize();
		pos = transform.position + diff * mag;
		goTo(pos, RunToSpotType.GOALKEEPING, inputSpeed);
		currentAnimation = rzutAnimation;
		playCurrentAnimation();
		setFlip(destPos, true);
		setIdleAfter(0.8f);
		lastJumpTime = Time.time;
	}

	/// <summary>
	/// Looks 1 s ahead. The keeper jumps only if the ball will be within 0.3 units horizontally and
	/// more than 0.7 above the model, and not within 0.2 s of the keeper's own shot.
	/// </summary>
	public void goalkeepShoot(Ball ball) {
		if (ball.shouldBeGoalkeeped() && Time.time - lastShootTime > 0.2f ) {
			Vector3 predictedPos = ball.getPredictedPos(1f);
			float xdiff = predictedPos.x - transform.position.x;

			if (Mathf.Abs(xdiff) < goalKeeperJumpDiff) {
				if(predictedPos.y - model.position.y > .7f) {
					performJump();
				}
			}
			else {
			}
		}
	}

	/// <summary>
	/// Field players can always run; keepers cannot for 0.8 s after a dive.
	/// </summary>
	public bool canRun() { 
		return !isGoalKeeper() || (Time.time - lastJumpTime > 0.8f);
	}

	protected void performJump() {
		jumping = true;
		jumpState = JumpState.UP;
		Debug.Log("Performing jump!" + Time.time);
	}

	/// <summary>
	/// Each frame the Lerp moves the model a deltaTime*jumpSpeed share of the remaining distance,
	/// so it slows as it nears the target. Switching at 0.1 units ends each phase, and the final
	/// snap leaves the model exactly at jumpDownTransform.
	/// </summary>
	protected void handleJumping() {
		if (jumping) {
			if (jumpState == JumpState.UP) {
				model.transform.localPosition = Vector3.Lerp(model.transform.localPosition, jumpUpTransform.localPosition, Time.deltaTime * jumpSpeed);
				if (Vector3.Distance(model.transform.localPosition, jumpUpTransform.localPosition) < jumpDelta) {
					jumpState = JumpState.DOWN;
				}
			}
			else if (jumpState == JumpState.DOWN) {
				model.transform.localPosition = Vector3.Lerp(model.transform.localPosition, jumpDownTransform.localPosition, Time.deltaTime * jumpSpeed);
				if (Vector3.Distance(model.transform.localPosition, jumpDownTransform.localPosition) < jumpDelta) {
					jumping = false;
					model.transform.localPosition = jumpDownTransform.localPosition;
				}	
			}
		}
	}

	/// <summary>
	/// The slide variant runs 1 unit right at moveSpeed 2 (0.5 s). After 0.5 s a SLIDE run starts
	/// toward 2 units right of the start, and a trace is placed at 0.8 s. scored stays true, so
	/// arrivals keep the celebration animation instead of going idle.
	/// </summary>
	public void playHappy() { 
		string selAnimation = getRandomAnimation(happyAnimations);
		if(selAnimation == happyAnimations[1]) {
			running = true;
			startPos = transform.position;
			destPos = transform.position + Vector3.right;
			moveSpeed = 2f;
			moveTime = 0f;
			endNotification = false;
			animatedModel.skeleton.FlipX = false;
			float offset = 0.5f;
			scheduledGoTo(destPos + Vector3.right, RunToSpotType.SLIDE, 1f, offset);
			StartCoroutine(scheduledPlaceTrace(0.8f));
		}
		currentSide = TeamSide.TOP;
		currentAnimation = selAnimation;
		applyCurrentSide(true);
		scored = true;
	}

	public void setSide(TeamSide ts) {
		currentSide = ts;
		currentAnimation = idleAnimation;
		applyCurrentSide(true);
	}

	IEnumerator scheduledPlaceTrace(float t) { 
		yield return new WaitForSeconds(t);
		placeTrace(currentTeam.getTracePrefab());
	}

	protected string getRandomAnimation(string[] array) {
		// Random.value can return 1.0, so the index is held at array.Length - 1.
		int ind = (int)Mathf.Min(Random.value * array.Length, array.Length - 1);
		return array[ind];
	}
	#endregion

	#region INITIALIZATION

	/// <summary>
	/// Parada factors and attackMoveSpeed come from the inputSp argument, before initFromStats
	/// replaces inputSpeed with the team stat. reinit runs last because applyCurrentSide needs
	/// currentTeam and the skin set above.
	/// </summary>
	public void init(Team t, RaceType playerRace, bool goalKeeper, float shootStr, float playerSp, float inputSp, int playerNum) {

		// Number 1 gets an empty shirt number; playerNumber keeps whatever text it already had.
		if(playerNum != 1) {
			playerNumber.Text = "" + playerNum;
			shirtNumber.Text = "" + playerNum;
		} 
		else {
			shirtNumber.Text = "";
		}
		
		currentTeam = t;
		skinGenerator = t.getSkinGenerator();
		playerSpeed = playerSp;
		shootStrength = shootStr;
		inputSpeed = inputSp;

		attackMoveSpeed = inputSpeed;

		// Example with inputSp 4: xMaxParada = 1.7 and paradaFactor = min(1.53, 0.9) = 0.9.
		// grabFactor = 0.63 and destParadaFactor = 0.45. paradaSteps = 27, so paradaDelta is about
		// 0.0167 and 27 saves bring the odds from 0.9 to 0.45.
		float xMaxParada = Mathf.Max(inputSpeed / 2 - 0.3f, 0.5f);
		paradaFactor = Mathf.Min(xMaxParada * 0.9f, 0.9f);
		grabFactor = Mathf.Min(paradaFactor * 0.7f, 0.7f);

		destParadaFactor = paradaFactor * 0.5f;

		currentParadaFactor = paradaFactor;

		paradaSteps = (int)(10 + (xMaxParada * 10));
		paradaDelta = (currentParadaFactor - destParadaFactor) / paradaSteps;

		playerType = goalKeeper ? PlayerType.GOALKEEPER : PlayerType.FIELD_PLAYER;


		if(playerType == PlayerType.FIELD_PLAYER) {
			goalKeeperCollider.SetActive(false);
		}
		else {

		}

		selectionBallColor = currentTeam.selectedColor;
		selectionMoveColor = currentTeam.selectedColor; 

		initFromStats(currentTeam.getCurrentStats());


		PlayerSkin ps = skinGenerator.generateSkin(animatedModel, playerRace, goalKeeper, true);
		ps.shirtSkin = goalKeeper ? t.getCurrentGoalKeeprSkin() : t.getCurrentShirtSkin();
		ps.legLeft = goalKeeper ? t.getCurrentGoalLegSkin() : t.getCurrentLegSkin();
		ps.legRight = goalKeeper ? t.getCurrentGoalLegSkin() : t.getCurrentLegSkin();
		if(goalKeeper) {
			ps.glovesSkin = t.getCurrentGoalKeeperGolves();
		}

		applySkin(ps);
		shirtNumber.SetColor(t.getCurrentNumberColor());

		reinit();
	}

	/// <summary>
	/// Builds a display-only figure: the Spine animation component is disabled and no team is
	/// assigned. hideSelection still works because setSelection skips getTeam when the index is -1.
	/// </summary>
	public void initForShirt(SkinGenerator skinGenerator, Team t, int shirtIndex, RaceType race) {
		PlayerSkin ps = skinGenerator.generateSkin(animatedModel, race, false, false);
		ps.shirtSkin = t.getShirtSkin(shirtIndex);
		ps.legLeft = t.getLegsSkin(shirtIndex);
		ps.legRight = t.getLegsSkin(shirtIndex);

		SkeletonAnimation anim = GetComponentInChildren<SkeletonAnimation>();
		anim.enabled = false;


		currentSide = TeamSide.TOP;
		applySkin(ps);
		hideSelection();
		applyCurrentSide(false);
	}

	protected void initFromStats(TeamStats ts) { 
		attackTime = ts.getAttackTime();
		inputSpeed = isGoalKeeper() ? ts.getGoalKeeperInput() : ts.getPlayersInput();
	}

	/// <summary>
	/// Only keepers get glove bones; field players pass null for both.
	/// </summary>
	protected void applySkin(PlayerSkin sk) {
		currentPlayerSkin = sk;
		currentPlayerSkin.transform.parent = transform;
		Transform gl = null, gr = null;
		if (isGoalKeeper()) {
			gl = leftRekawica;
			gr = rightRekawica;
		}
			
		currentPlayerSkin.applyTo(headPosition, shirtPosition, leftLegPosition, rightLegPosition,
			gl, gr);
	}

	/// <summary>
	/// Resets per-restart state. endFoul(false) re-enables colliders only if the player was fouled,
	/// and the idle animation is played by applyCurrentSide.
	/// </summary>
	public void reinit() {
		scored = false;

		needGoTo = false;

		clearBall();
		setAimingMove(false);
		currentSide = currentTeam.getSide();

		currentAnimation = idleAnimation;
		outThrow = false;
		fromOutside = false;
		sliding = false;
		endFoul(false);

		hideSelection();
		applyCurrentSide();

		// Puts the last stop up to idleMin seconds in the future, so players start wandering at
		// staggered times.
		lastStopTime = Time.time + Random.value * idleMin;


		if (currentTrace != null) { 
			currentTrace.transform.parent = transform.parent;
		}
	}

	public void updateCornerSide() {
		if(currentTeam.isPlayer()) {
			setSide(TeamSide.TOP);
		}	
		else {
			setSide(TeamSide.BOTTOM);
		}
	}
		
	#endregion	

	#region BEHAVIOUR_METHODS
	public void clearBall() {
		ball = null;
	}

	public void setOutThrow(bool throwing) {
		outThrow = throwing;
		fromOutside = true;
		needGoTo = false;
	}

	/// <summary>
	/// Direct input movement, scaled by deltaTime, that bypasses the goTo path. The run animation
	/// starts only once 0.5 s have passed since a slide.
	/// </summary>
	public	void move(Vector3 moveDir) {
		transform.position = transform.position + Time.deltaTime * inputSpeed * moveDir;
				
		if(currentAnimation != runAnimation && Time.time - wslizgTime > wslizgTimeout) {
			currentAnimation = runAnimation;
			playCurrentAnimation();
		}

	}

	public void move(bool left) {
		if (left)
			transform.position = transform.position - Time.deltaTime * inputSpeed * Vector3.right;
		else
			transform.position = transform.position + Time.deltaTime * inputSpeed * Vector3.right;

		if(currentAnimation != runAnimation && Time.time - wslizgTime > wslizgTimeout) {
			currentAnimation = runAnimation;
			playCurrentAnimation();
		}
	}

	/// <summary>
	/// Leaves a dive animation playing. Stamping lastStopTime delays the next idle or deferred move
	/// by idleTimeout.
	/// </summary>
	public void stopMove() {
		if(currentAnimation != idleAnimation && Time.time - wslizgTime > wslizgTimeout && currentAnimation != rzutAnimation) {
			currentAnimation = idleAnimation;
			playCurrentAnimation();
			lastStopTime = Time.time;
		}
	}

	/// <summary>
	/// Queues a zero-delay move. handleNextStep starts it on a later frame, once idleTimeout has
	/// passed since the last stop. needGoTo then prevents queuing again until the move starts.
	/// </summary>
	protected void handleIdle() {

			if(!running && !isFouled() 
				&& !ownsBall() && !scored
					&& !hasWslizk() && currentTeam.isPlaying() && !isCurrentPlayer()
					&& ready && !isThrowingOut() && !needGoTo && Time.time - lastStopTime > idleTimeout) {
				Vector3 idlePosition = getIdlePosition();
			scheduleGoToCustomPosition(idlePosition, RunToSpotType.IDLE, getIdleSpeed(), 0f);

			}
	}

	protected float getIdleSpeed() { 
		return isGoalKeeper() ? playerSpeed : playerSpeed / 2;
	}

	/// <summary>
	/// Field players pick a point up to 0.75 units further along x and z from the saved anchor, so
	/// wandering never drifts beyond that box. Keepers return to the team's default keeper spot.
	/// </summary>
	protected Vector3 getIdlePosition() { 

		if(!isGoalKeeper()) {
			Vector3 add = new Vector3(Random.value * idleRad, 0f, Random.value * idleRad);
			return currentPosition + add;
			} 
			else {
			return currentTeam.getGoalKeeperDefaultPosition();

			}
	}
	#endregion
		
	#region SELECTION_METHODS
	public void showSelection(int ind) {
		setSelection(ind);
	}

	public float getPlayerSpeed() {
		return playerSpeed;
	}

	#endregion

	
	/// <summary>
	/// Stamping lastChangeTime here means every side change restarts the setWatchAt timeout, not
	/// only the ones made there.
	/// </summary>
	protected void applyCurrentSide(bool playAnim = true) {

		lastChangeTime = Time.time;

		if (currentSide == TeamSide.TOP) {
			shirtNumber.gameObject.SetActive(false);
		}
		else {
			shirtNumber.gameObject.SetActive(true);
		}

		
		currentPlayerSkin.setSide(currentSide);

		if(ball != null) {
			ball.setOwned(this, false);
		}

		if(playAnim) {
			playCurrentAnimation();
		}
		
	}

	public bool isMovable() { 
		return movable;
	}

	public void moveTo(Vector3 pos) {
		goTo(pos, RunToSpotType.ATTACK, attackMoveSpeed);
	}

	public void speedUp() {
		moveSpeed *= speedUpFactor;
	}

	/// <summary>
	/// Random x between start.x and end.x; y and z come from start.
	/// </summary>
	public void setRandomPos(Vector3 start, Vector3 end) {
		float rndX = Random.value * (end.x - start.x);
		transform.position = new Vector3(start.x + rndX, start.y, start.z);
	}

	public void setAiming() {
		currentState = PlayerState.AIMING;

	}
		
	/// <summary>
	/// Does nothing unless fouled, so it can be called freely during resets.
	/// </summary>
	public void endFoul(bool playIdle = true) {
		if(fouled) {
			fouled = false;
			colliderReady(true);

			if (currentTrace != null) { 
				currentTrace.transform.parent = transform.parent;
			}

			if(playIdle) {
				currentAnimation = idleAnimation;
				playCurrentAnimation();
			}
		}
	}

	public bool hasWslizk() { 
		return sliding || Time.time - wslizgTime < wslizgTimeout;
	}

	/// <summary>
	/// After a real slide (performSlide) the player goes idle at once. Otherwise the slide
	/// animation plays as a 0.6 s one-shot with audio. Either way wslizgTime opens the 0.5 s slide
	/// window.
	/// </summary>
	public void endWslizg() { 
		endAttack();

		if (currentTrace != null) { 
			currentTrace.transform.parent = transform.parent;
		}


		animatedModel.timeScale = 1f;
		wslizgTime = Time.time;
		running = false;
		if (sliding) {
			sliding = false;
			setIdleAfter(0f);
		}
		else {
			currentAnimation = wslizgAnimation;
			playCurrentAnimation();
			setIdleAfter(0.6f);
			GameEngine.instance.playWslizgAudio();
		}
	}

	public void showMoveSelection() {
		setSelection(1);
	}

	/// <summary>
	/// The number tag shows only for a visible selection on a team whose isPlayer is true.
	/// </summary>
	protected void setSelection (int ind) {
		for (int i = 0; i < selections.Length; i++) {
			selections[i].SetActive(i == ind);
		}
		if (ind == -1 || !getTeam().isPlayer()) {
			if (numberObject.activeInHierarchy) {
				numberObject.SetActive(false);
			}
		} else {
			if (!numberObject.activeInHierarchy) {
				numberObject.SetActive(true);
			}
		}
	}

	public void setPenaltyGoalie() {
		penaltyGoalie = true;
	}

	/// <summary>
	/// Any run or attack is stopped first. The take animation plays only for a non-immediate pickup
	/// outside a throw-in and when the keeper is not in a dive cooldown. During an out-throw the
	/// throw pose is used instead.
	/// </summary>
	public void setBall(Ball ba, bool immediate = true) {
		needGoTo = false;
		stopRunning();
		if(currentSide != currentTeam.getSide() && !penaltyGoalie) {
			currentSide = currentTeam.getSide();
			applyCurrentSide(true);
		}

		ball = ba;
		ball.setOwned(this, immediate);

		if (isPlayer()) {
			setSelection(0);
			
		}
		if (!isThrowingOut() && !immediate) {
			if(canRun()) {
				currentAnimation = ballTakeAnimation;
				playCurrentAnimation();
				setIdleAfter(0.25f);
			}
		} 
		else if (outThrow) {
			currentAnimation = outIdleAnimation;
			playCurrentAnimation();
		}
	}

	public void hideSelection() {
		setSelection(-1);
	}

	public Transform getBallPosition() {
		if(outThrow) {
			return outThrowPositions[((int)currentSide)];
		}
		return playerType == PlayerType.FIELD_PLAYER ? ballPositions[((int)currentSide)] : goalkeeperPositions[(int)currentSide];
	}

	public void startFollow(Transform transform) {
		this.followedTransform = transform;
	}

	public void savePanaltyWaitPosition(Vector3 pos) {
		penaltySavedPos = pos;
	}

	/// <summary>
	/// Travel time is distance over speed: 3 units at speed 2 gives 1.5 s and moveSpeed 0.667.
	/// While attacking, the time is fixed at attackTime whatever the distance. A zero distance
	/// gives moveSpeed 100, so the run ends on the next frame. destPos keeps pos's y; only the
	/// distance uses y 0.
	/// </summary>
	public void goTo(Vector3 pos, RunToSpotType runT = RunToSpotType.TO_BALL, float customSpeed = 0) {
		if(runType == RunToSpotType.IDLE) {
		}
		runType = runT;
		needGoTo = false;
		running = true;
		startPos = transform.position;
		destPos = pos;
		moveTime = 0f;
		pos = new Vector3(pos.x, 0, pos.z);
		float dist = Vector3.Distance(pos, transform.position);
		float finalSpeed = customSpeed == 0 ? playerSpeed : customSpeed;
		float tim = dist / finalSpeed;

		if(attacking) {
			tim = attackTime;
			if (isGoalKeeper())
				tim /= 2f;
			finalSpeed = dist / tim;
		}
		if(tim != 0) {
			moveSpeed = 1f / tim;
		} 
		else {
			moveSpeed = 100f;
		}
		if(currentAnimation != runAnimation && !isFouled() && runT != RunToSpotType.FOULED 
			&& runT != RunToSpotType.SLIDE && runT != RunToSpotType.GOALKEEPING) {

			currentAnimation = runAnimation;
			playCurrentAnimation();
		}
	}
		

	/// <summary>
	/// Looping follows the animation name only: idle and run loop, everything else plays once.
	/// </summary>
	protected void playCurrentAnimation(float timeScale = 1f) {
		bool loop = false;
		if (runType == RunToSpotType.IDLE) {
		}

		animatedModel.timeScale = timeScale;
		if (currentAnimation == idleAnimation || currentAnimation == runAnimation) {
			animatedModel.loop = true;
			loop = true;
		}
		else {
			animatedModel.loop = false;
			loop = false;
			if(currentAnimation == ballTakeAnimation) {
				
			}
		}
		animatedModel.state.SetAnimation(0, currentAnimation, loop);
	}

	/// <summary>
	/// Facing BOTTOM or TOP depends on whether z is more than 0.3 beyond or behind the player.
	/// Within that band the player returns to the team side at once, without waiting for
	/// watchTimeout.
	/// </summary>
	public void setWatchAt(float z) {
	

		if(z > transform.position.z + watchEpsilon) {
            
			if(currentSide != TeamSide.BOTTOM && Time.time - lastChangeTime > watchTimeout) {
				currentSide = TeamSide.BOTTOM;
				applyCurrentSide(true);
			}
		}
		else if(z < transform.position.z - watchEpsilon) {
			
			if(currentSide !=  TeamSide.TOP && Time.time - lastChangeTime > watchTimeout) {
				currentSide = TeamSide.TOP;
				applyCurrentSide(true);
			}
		}
        else if (currentSide != currentTeam.getSide())
        {
            currentSide = currentTeam.getSide();
            applyCurrentSide(true);

        }
	}

	/// <summary>
	/// While attacking, chasing starts only after attackTimeout. From then on goTo restarts a fixed
	/// attackTime path from the current position every frame, so each frame covers
	/// deltaTime/attackTime of the remaining gap.
	/// </summary>
	protected void handleRunning() {

		if(followedTransform != null) {
			if(!attacking || (attacking && Time.time - startAttackTime > attackTimeout)) {
				goTo(new Vector3(followedTransform.position.x, 0, followedTransform.position.z), RunToSpotType.TO_BALL);
			}
		}
		if(running) {
			moveTime += Time.deltaTime * moveSpeed;
			transform.position = Vector3.Lerp(startPos, destPos, moveTime);
			// After scoring, while fouled, or after a dive, only running is cleared, which keeps
			// the current animation and side. Other arrivals go through stopRunning.
			if(moveTime >= 1f) {

				if(!scored && !isFouled() && runType != RunToSpotType.GOALKEEPING) {
					stopRunning();
				}
				else {
					running = false;
				}

				// After these run types a keeper queues a return to the default keeper position.
				if(runType == RunToSpotType.TO_BALL || runType == RunToSpotType.SHIFT || 
					runType == RunToSpotType.ATTACK || runType == RunToSpotType.GOALKEEPING) {
					if(this.isGoalKeeper()) {
						scheduledBack();
					}
				}
					
				if(runType == RunToSpotType.SLIDE) {
					sliding = false;
				}
				
				currentTeam.notifyPlayerReachedDest(this, runType);
				lastStopTime = Time.time;
				idleTimeout = getIdleTimeout();
			}	
		}
		else {
			
			// Order matters: healing first, then any queued move may start, and only then can a
			// new idle move be queued.
			checkHealed();
			handleNextStep();
			handleIdle();
		}
		// Jump animation advances every frame, whether or not a run is active.
		handleJumping();
	}

	protected float getIdleTimeout() { 
		return idleMin + Random.value * idleMin;
	}

	public void savePosition() {
		currentPosition = transform.position;
	}
		
	public void handlePlayerStopped(Player otherPl) {
		stopRunning();
	}

	public bool isBottomPlayer() {
		return currentTeam.getSide() == TeamSide.BOTTOM;
	}
	
	/// <summary>
	/// Straight-line distance to destPos divided by playerSpeed, even if the run used a custom
	/// speed; 0 when not running.
	/// </summary>
	public float getRemainingRunTime() {
		if(running) {
			float dist = Vector3.Distance(transform.position, destPos);
			return dist / playerSpeed;
		}
		return 0f;
	}

	/// <summary>
	/// Ends any attack and clears following and the pending move. The player turns back to the team
	/// side and plays idle unless in the keeper's post-dive cooldown.
	/// </summary>
	public void stopRunning() {

		endAttack();
		needGoTo = false;

		running = false;
		sliding = false;
		shouldAttack = false;
		followedTransform = null;
		TeamSide oldSide = currentSide;
		currentSide = currentTeam.getSide();
		if(oldSide != currentSide) { 
			applyCurrentSide(true);
		}
		if(canRun()) {
			currentAnimation = idleAnimation;
			playCurrentAnimation();
		}
	}

	protected IEnumerator scheduledEnableCollider(Collider col, float time) {
		yield return new WaitForSeconds(time);
		col.enabled = true;
	}

	/// <summary>
	/// The hit collider is off for 0.5 s and the ball leaves 0.1 s into the kick or throw
	/// animation. scheduledShoot does nothing if the ball was lost in between.
	/// </summary>
	public void shootBall(Vector3 pos) {
		hideSelection();
		needGoTo = false;
		hitCollider.enabled = false;
		StartCoroutine(scheduledEnableCollider(hitCollider, 0.5f));
		if(outThrow) {
			currentAnimation = outThrowAnimation;
			setIdleAfter(0.4f);
			StartCoroutine(scheduledShoot(0.1f, pos));
		}
		else {
			currentAnimation = kickAnimation;
			setIdleAfter(0.5f);
			StartCoroutine(scheduledShoot(0.1f, pos));
		}
		lastShootTime = Time.time;
		playCurrentAnimation();
		if(isGoalKeeper()) {
			scheduledBack();
		}
	}

	public void scheduledBack() {
		TeamStats ts = currentTeam.getCurrentStats();
		scheduleGoToCustomPosition(
			currentTeam.getGoalKeeperDefaultPosition(),
			RunToSpotType.GOALKEEPER_BACK,
			ts.getGoalKeeperBackSpeed(),
			ts.getGoalKeeperBackTimeout()
		);
	}

	/// <summary>
	/// Only records a deferred move. handleNextStep starts it once the timeout has passed.
	/// </summary>
	protected void scheduleGoToCustomPosition(Vector3 pos, RunToSpotType type, float speed, float timeout) {
		needGoTo = true;
		newStepTime = Time.time + timeout;

		destPos = pos;
		scheduledSpeed = speed;
		runType = type;
	}
		
	/// <summary>
	/// The move starts only after both newStepTime and idleTimeout since the last stop have passed,
	/// and only if the player is free (not fouled, scored, holding the ball, sliding, throwing,
	/// attacking, or the current player).
	/// </summary>
	protected void handleNextStep() {
		if(needGoTo && !isFouled() && !scored && !ownsBall() && !isSliding()
			&& !isThrowingOut() && !isAttacking() && !isCurrentPlayer() && Time.time > newStepTime
			&& Time.time - lastStopTime > idleTimeout) {
			goTo(destPos, runType, scheduledSpeed);
		}	
	}

	/// <summary>
	/// Clears outThrow and fromOutside only after the release, so isThrowingOut stays true until
	/// the ball has left.
	/// </summary>
	IEnumerator scheduledShoot(float time, Vector3 pos) {
		yield return new WaitForSeconds(time);
		if(ball != null) {
			lastShootTime = Time.time;
			ball.shootTo(pos, shootStrength, this);
			ball = null; 
			GameEngine.instance.playKickAudio();
			if(outThrow) {
				outThrow = false;
			}
			if(fromOutside) {
				fromOutside = false;
			}

			if(isGoalKeeper()) {
				scheduledBack();
			}
		}
		
	}

	protected void setIdleAfter(float timeOut) {
		StartCoroutine(scheduledSetIdle(timeOut));
	}

	/// <summary>
	/// Skipped when fouled or during out-throw or idle runs, so those animations are not
	/// overwritten.
	/// </summary>
	IEnumerator scheduledSetIdle(float t) {
		yield return new WaitForSeconds(t);
		if(!isFouled() && runType != RunToSpotType.OUT_THROW && runType != RunToSpotType.IDLE) {
			currentAnimation = idleAnimation;
			playCurrentAnimation();
		}
	}

	public void setIsCurrentPlayer() {
		currentTeam.setCurrentPlayer(this);
	}

	protected bool isCurrentPlayer() {
		return currentTeam.getCurrentPlayer() == this;
	}

	public void scheduledGoTo(Vector3 pos, RunToSpotType type, float sp, float t) {
		StartCoroutine(scheduledGoToPos(pos, type, sp, t));
	}

	public void goToSavedPos(float sp) {
		goTo(currentPosition, RunToSpotType.SAVED_POS, sp);
	}

	protected IEnumerator scheduledGoToPos(Vector3 pos, RunToSpotType t, float sp, float tim) {
		yield return new WaitForSeconds(tim);
		goTo(pos, t, sp);
	}
		
	#region MONOBEHAVIOUR_METHODS
	/// <summary>
	/// Safe before init because setSelection(-1) never reads the team.
	/// </summary>
	void Awake () {
		hideSelection();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		handleRunning();
	}

	#endregion

	/// <summary>
	/// stopRunning clears followedTransform, so it must run before the new target is set. The
	/// player stands still until the min attack-to-slide time has passed, then chases.
	/// </summary>
	public void startAttack(Transform tr) {
		stopRunning();
		followedTransform = tr;
		shouldAttack = true;
		runType = RunToSpotType.ATTACK;
		attacking = true;
		startAttackTime = Time.time;
		attackTimeout = getTeam().getMinAttackToSlideTime();
	}

	protected void checkAttack() {
		if(shouldAttack && Time.time - startAttackTime > getTeam().getMinAttackToSlideTime()) {
			attacking = true;
			startAttackTime = Time.time;
		}
	}

	public bool isThrowingOut() {
        return outThrow || fromOutside;
	}

	/// <summary>
	/// True whenever outThrow is false, including outside any set piece.
	/// </summary>
	public bool isMakingCorner()
	{
		return !outThrow;
	}

	public void endAttack() {
		followedTransform = null;
		shouldAttack = false;
		if(attacking) {
			attacking = false;
			running = false;
			currentAnimation = idleAnimation;
			playCurrentAnimation();
		}
	}

	public bool isGoalKeeper() {
		return playerType == PlayerType.GOALKEEPER;
	}

	public bool canBeFouled() { 
		return !fouled;
	}

	/// <summary>
	/// Enter and stay share handleCollid. The enter flag only affects whether a diving keeper can
	/// grab the ball.
	/// </summary>
	void OnTriggerEnter (Collider collid){
		
		handleCollid(collid, true);
	}


	/// <summary>
	/// Slides at 0.5 times inputSpeed toward the carrier. The SLIDE run keeps the slide animation,
	/// and sliding is cleared when the run arrives or endWslizg runs.
	/// </summary>
	public void performSlide(Player pl) {
		followedTransform = null;
		if(attacking) {
			attacking = false;
		}
		currentAnimation = wslizgAnimation;
		playCurrentAnimation();

		setFlip(pl.transform.position, false);

		sliding = true;

		animatedModel.timeScale = 1f; 
		wslizgTime = Time.time;
		GameEngine.instance.playWslizgAudio();
		placeTrace(getTeam().getTracePrefab());
		goTo(pl.transform.position, RunToSpotType.SLIDE, slideSpeed * inputSpeed);

	}

	/// <summary>
	/// Also true after an attack ends while runType is still ATTACK, until another run type is set.
	/// </summary>
	public  bool isAttacking() {
		return attacking || runType == RunToSpotType.ATTACK;
	}

	public  bool isSliding() {
		return sliding;
	}

	protected  void OnCollisionEnter(Collision col) {
		
		if (col.gameObject.layer == GameEngine.ballColliderLayer) {
			Ball b = col.transform.GetComponent<Ball>();
			b.setLastTouchPlayer(this);
		}
	}

	/// <summary>
	/// Field players, and keepers not diving, can always grab. A diving keeper grabs only on
	/// trigger enter, with chance currentParadaFactor*0.7: at 0.9 that is 63%, never on stay.
	/// </summary>
	protected  bool canGrabBall(bool enter) { 
		
		return (!isGoalKeeper() || this.runType != RunToSpotType.GOALKEEPING
			|| (enter && Random.value < (currentParadaFactor * 0.7f)));
	}

	/// <summary>
	/// The ball layer is ignored for 0.2 s after this player's own shot, and the team decides on
	/// the pickup. On the foul and slide layers the hit collider's grandparent is the other Player.
	/// </summary>
	protected  void handleCollid(Collider collid, bool enter) {
		if (!fouled) {
			if (collid.gameObject.layer == GameEngine.ballColliderLayer) {
				if(Time.time - lastShootTime > 0.2f) {
					Ball b = collid.transform.parent.GetComponent<Ball>();
					if (!b.isOwned() && b.isPlaying() && b.checkCanBeGrabbed() && canGrabBall(enter)) {
						currentTeam.handlePlayerGotBall(this);
					}
				}
			} else if (collid.gameObject.layer == GameEngine.foulColliderLayer && currentTeam.isPlaying()) {

				if (collid.transform.parent != this.transform && !ownsBall() && !isThrowingOut()) {
					Player plScript = collid.transform.parent.parent.GetComponent<Player>();
					if (plScript.ownsBall() && plScript.canBeFouled() && this.getTeam() != plScript.getTeam()) {
						// A tackle on an AI keeper or AI thrower counts against this tackler.
						// Otherwise the carrier is fouled, this player's slide ends, and the team
						// is told this player committed the foul.
						if(!plScript.isPlayer() && (plScript.isGoalKeeper() || plScript.isThrowingOut())) {
							setFouled(plScript);
							currentTeam.handleFouled(plScript, this, false);
						}
						else {
							plScript.setFouled(this);
							endWslizg();
							currentTeam.handleFouled(this, plScript, true);
						}
						
						sliding = false;
					} else if (!isThrowingOut() && running && runType == RunToSpotType.SLIDE) {
						stopRunning();
					}
				}

			} else if (collid.gameObject.layer == GameEngine.wslizgColliderLayer) {
       
				// AI players may slide only once the min attack-to-slide time has passed since
				// startAttackTime; players on an isPlayer team need no wait.
				if(collid.transform.parent != transform && !ownsBall() && !isThrowingOut() && (this.isPlayer() || Time.time  - startAttackTime > getTeam().getMinAttackToSlideTime())) {
					if (!hasWslizk() && this.isAttacking() ) {
						
						Player plScript = collid.transform.parent.parent.GetComponent<Player>();
						if (plScript.ownsBall() && plScript.canBeFouled() && this.getTeam() != plScript.getTeam() && !plScript.isThrowingOut()) {
							performSlide(plScript);
						}
					}
				} 
			}
		}
	}

	protected bool isPlayer() { 
		return getTeam().isPlayer();
	}

	void OnTriggerStay (Collider collid){

		handleCollid(collid, false);
	}

}
