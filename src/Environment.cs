/*
 * Runs a match on a pitch whose playing rectangle is bounded by topCorner and bottomCorner. Setup
 * lays both teams out in randomized rows, walks them in from entrance points, and starts play once
 * every player has reached his saved position. During play, ball events (bounce, landing, take,
 * out, goal) decide who chases the ball, who attacks the holder and who the human controls;
 * runningPlayers slot 0 holds the player team's chaser and slot 1 the opponent's. Outs become
 * corners, throw-ins or a reinit, with out colliders switched off until the throw. Penalties reuse
 * the same callbacks, routed by currentState through WAIT_FOR_PENALTY, PENALTY and
 * WAIT_FOR_PENALTY_RESULT.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Environment : PlayersEnvironment
{
	/// <summary>
	/// topPoint and bottomPoint bound the formation area in arrangePlayers. topCorner holds the
	/// smallest x and largest z of the playing rectangle and bottomCorner the largest x and
	/// smallest z, as checkNeedRun and handleCorner read them.
	/// </summary>
	public Transform topPoint, bottomPoint, topCorner, bottomCorner;
    /// <summary>
    /// Indexed by the integer value of a team's side in getBramka; index 0 is the goal returned by
    /// getTopBramka.
    /// </summary>
    public Bramka[] bramki;
    protected bool shouldStartFollow;
    /// <summary>
    /// Set by handleCorner to the taker of a corner or throw-in, and read again when he reaches the
    /// spot and after the throw.
    /// </summary>
    protected Player throwingPlayer;
    /// <summary>
    /// Point 1 to 2 units from the throw spot toward the pitch origin, which the thrower runs to
    /// once scheduledActivateOuts fires.
    /// </summary>
    protected Vector3 prevThrowingPosition;
    /// <summary>
    /// Time of the last ball take or game start; checkAttack escalates the opponents' pressure once
    /// ballTakeTimeout seconds pass without a take.
    /// </summary>
    protected float lastBallTaken;

    public Transform[] topStartLocations, bottomStartLocations;
    /// <summary>
    /// Built by generateStartPositions from the first two transforms of each location array.
    /// </summary>
    protected List<Vector3> topStartPositions, bottomStartPositions;

    public Transform[] leftPenLocations, rightPenLocations;
    /// <summary>
    /// Line-up slots for the penalty shootout, one per player plus the keeper, indexed by each
    /// player's index in his team.
    /// </summary>
    protected List<Vector3> leftStartPositions, rightStartPositions;

    public Transform topEntrancePosition, bottomEntrancePosition;
    /// <summary>
    /// Counts SAVED_POS arrivals while in the INITIAL state.
    /// </summary>
    protected int playersEndedCounter;

    protected Player defendingPenaltyGoalie, shootingPenaltyPlayer;
    /// <summary>
    /// Counts the shooter's and the keeper's arrivals; reaching 2 switches to PENALTY.
    /// </summary>
    protected int penaltyPlayersReady;

    /// <summary>
    /// Players per row for six rows, from the bottom of the formation area upward; both arrays sum
    /// to 10. The bottom team fills rows from the start of its list, the top team from the end of
    /// its list.
    /// </summary>
    protected int[] bottomTeamLines = new int[] { 1, 2, 3, 2, 1, 1 }, topTeamLines = new int[] { 1, 2, 2, 3, 1, 1 };
    /// <summary>
    /// Per-row range of the random horizontal gap between neighbours, so row 0 gets gaps between
    /// 1.0 and 2.0 and row 5 gaps between 0.5 and 0.9.
    /// </summary>
    protected float[] maxDeltas = new float[] { 2.0f, 1.7f, 1.5f, 1.3f, 1.0f, 0.9f }, minDeltas = new float[] { 1.0f, 0.9f, 0.8f, 0.7f, 0.6f, 0.5f };
    /// <summary>
    /// Times are in seconds: ballTakeTimeout drives checkAttack, toPositionsTimeout delays the walk
    /// to saved positions, and firstBallDistance is the reach used by setReadyForAimPlayer.
    /// </summary>
    protected float maxShift = 0.5f, initialDivider = 2.0f, minStoppedAimingDistance = 0.3f, outMoveBack = 1.0f, ballTakeTimeout = 5.0f, toPositionsTimeout = 3.0f, savedPositionsSpeed = 5.0f, firstBallDistance = 2.0f;

    public Bramka getBramka(Team t) {
        return bramki[(int)t.getSide()];
    }

    /// <summary>
    /// Halts the ball chasers, the opponents' attackers and the human team's current player; goals,
    /// penalties and the match end call this before changing state.
    /// </summary>
    public void stopPlaygroundMove() {
        stopRunningPlayers();
        stopAttackers();
        playerTeam.stopCurrent();
    }

    /// <summary>
    /// A penalty counts as scored only when the ball enters bramki[0]; any other goal is treated as
    /// a save. On a score the state returns to WAIT_FOR_PENALTY so later ball events in this
    /// attempt are ignored.
    /// </summary>
    protected void handlePenaltyScore(Bramka br, Ball ball) {
        if (br == getTopBramka()) {
            currentState = EnvState.WAIT_FOR_PENALTY;
            Team t = shootingPenaltyPlayer.getTeam();
            t.increaseScore();
            ball.setScored(br);
            gameEngine.handleScored(t);
        } else {
            handlePenaltyDefended();
        }
    }

    /// <summary>
    /// Outside normal play only penalty shots are handled and every other goal is dropped. A ball
    /// in the player team's own goal credits the opponent. The scorer's celebration plays only if
    /// the aiming player belongs to the scoring team, after a random 0 to 0.5 s delay.
    /// </summary>
    public override void handleScored(Bramka br, Ball ball) {
        if (!isPlaying()) {
            if (isPenalty()) {
                handlePenaltyScore(br, ball);
            }
            return;
        }

        stopPlaygroundMove();
		
		currentState = EnvState.GOAL;
		Team teamScored = playerTeam;
        if (br == getBramka(playerTeam)) {
            teamScored = opponentTeam;
        }
		teamScored.increaseScore();
        ball.setScored(br);
        Player player = gameEngine.getAimingPlayer();
        if (player.getTeam() == teamScored) {
            StartCoroutine(scheduledPlayHappy(player, Random.value * 0.5f));
        }
		gameEngine.handleScored(teamScored);
	}

    /// <summary>
    /// Waits t seconds, then plays the celebration and points the camera at that player.
    /// </summary>
    IEnumerator scheduledPlayHappy(Player pl, float t) {
        yield return new WaitForSeconds(t);
        pl.playHappy();
        gameEngine.focusPlayerWithBall(pl);
    }

	public override Vector3 getGoalKeeperPosition(Team team) {
		return getBramka(team).getGoalKeeperPosition();
	}

    /// <summary>
    /// Each team gets getPlayersForTeam() + 1 slots, one per player plus the keeper. The teams are
    /// sent toward their entrance points, and after toPositionsTimeout seconds both head for their
    /// saved positions; notifyPlayerReachedDest counts those arrivals in the INITIAL state set
    /// here.
    /// </summary>
    protected void initDestPositions() {
        topStartPositions = generateStartPositions(topStartLocations, getPlayersForTeam() + 1);
        bottomStartPositions = generateStartPositions(bottomStartLocations, getPlayersForTeam() + 1);
        opponentTeam.setTeamGoTo(topEntrancePosition.position, topStartPositions);
        playerTeam.setTeamGoTo(bottomEntrancePosition.position, bottomStartPositions);
        currentState = EnvState.INITIAL;
        StartCoroutine(scheduledMovePlayers(toPositionsTimeout));
    }

    protected IEnumerator scheduledMovePlayers(float t) {
        yield return new WaitForSeconds(t);
        playerTeam.goToSavedPositions(savedPositionsSpeed);
        opponentTeam.goToSavedPositions(savedPositionsSpeed);
    }

    /// <summary>
    /// Produces an evenly spaced line that starts at ts[0] with step ts[1] - ts[0], so ts needs at
    /// least two entries, and num of zero or less gives an empty list. Example: ts[0] at (0,0,0),
    /// ts[1] at (1,0,0) and num 3 give (0,0,0), (1,0,0), (2,0,0).
    /// </summary>
    protected List<Vector3> generateStartPositions(Transform[] ts, int num) {
        Vector3 delta = ts[1].position - ts[0].position;
        Vector3 curr = ts[0].position;
        List<Vector3> res = new List<Vector3>();
        for (int i = 0; i < num; i++) {
            res.Add(curr);
            curr += delta;
        }
        return res;
    }

    /// <summary>
    /// Lines the opponents up on the left slots and the player team on the right slots, then sets
    /// up the first penalty with the human team shooting.
    /// </summary>
    public void startPenalties() {
        stopPlaygroundMove();
        leftStartPositions = generateStartPositions(leftPenLocations, getPlayersForTeam() + 1);
        rightStartPositions = generateStartPositions(rightPenLocations, getPlayersForTeam() + 1);

        opponentTeam.setTeamGoTo(leftStartPositions, RunToSpotType.PENALTIES_INITIAL, 10.0f);
        playerTeam.setTeamGoTo(rightStartPositions, RunToSpotType.PENALTIES_INITIAL, 10.0f);
        playerTeam.reinitPlayers();
        opponentTeam.reinitPlayers();

        setPenalty(true);
    }

    /// <summary>
    /// Needs a penalty already set up, because it sends the last shooter and keeper back to their
    /// line-up slots before choosing the next pair.
    /// </summary>
    public void setNextPenalty(bool player) {
        Debug.Log("Setting next penalty");
        backPenaltyPlayer(shootingPenaltyPlayer);

        backPenaltyPlayer(defendingPenaltyGoalie);
       
        if (defendingPenaltyGoalie.getTeam().isPlayer()) {
            defendingPenaltyGoalie.showSelection(-1);
        }

        setPenalty(player);
    }

    /// <summary>
    /// True while a penalty is ready or its shot is in flight, provided the keeper can still move.
    /// </summary>
    public bool shouldHandlePenaltyGoalie() {
        return (currentState == EnvState.PENALTY || currentState == EnvState.WAIT_FOR_PENALTY_RESULT) && defendingPenaltyGoalie.canRun();
    }

    /// <summary>
    /// dir 0 dives 0.7 units to the left and every other value dives 0.7 units to the right.
    /// </summary>
    public void handleGoalie(int dir) {
        Vector3 deltaHor = dir == 0 ? Vector3.left : Vector3.right;
        deltaHor *= 0.7f;
        defendingPenaltyGoalie.performParada(defendingPenaltyGoalie.transform.position + deltaHor);
    }

    /// <summary>
    /// The player's index in his team picks his slot, in rightStartPositions for the human team and
    /// leftStartPositions otherwise; both lists come from startPenalties.
    /// </summary>
    protected void backPenaltyPlayer(Player pl) {
        int ind = pl.getTeam().getPlayerIndex(pl);
        Vector3 prevPos = Vector3.zero;
        if (pl.getTeam().isPlayer()) {
            prevPos = rightStartPositions[ind];
        } else {
            prevPos = leftStartPositions[ind];
        }
        pl.clearBall();
        pl.setReady(false);
        pl.goTo(prevPos, RunToSpotType.PENALTIES_INITIAL, 10.0f);
    }

    /// <summary>
    /// The shooter and the keeper both head for the opponent team's goal, whichever team shoots.
    /// penaltyPlayersReady is reset so notifyPlayerReachedDest can count their two arrivals. When
    /// the keeper belongs to the human team he becomes the controlled player and is highlighted.
    /// </summary>
    protected void setPenalty(bool playerShoots) {
        Team shootingTeam = opponentTeam, defendingTeam = playerTeam;
        if (playerShoots) {
            shootingTeam = playerTeam;
            defendingTeam = opponentTeam;
        }

        Bramka defBramka = getBramka(opponentTeam);
        defendingPenaltyGoalie = defendingTeam.getGoalKeeper();
        shootingPenaltyPlayer = shootingTeam.getNextPenaltyPlayer();
        shootingTeam.setCurrentPlayer(shootingPenaltyPlayer);
        shootingTeam.setBall(currentBall);
        shootingPenaltyPlayer.goTo(defBramka.penaltyPosition.position, RunToSpotType.PENALTY_KICK, 0.0f);
        defendingPenaltyGoalie.goTo(defBramka.goalKeeperPosition.position, RunToSpotType.PENALTY_DEFEND, 0.0f);
        penaltyPlayersReady = 0;
        if (defendingPenaltyGoalie.getTeam().isPlayer()) {
            playerTeam.setCurrentMovable(defendingPenaltyGoalie);
            defendingPenaltyGoalie.showSelection(1);
        }
        defendingPenaltyGoalie.setPenaltyGoalie();
        currentState = EnvState.WAIT_FOR_PENALTY;
    }

    /// <summary>
    /// playersEndedCounter is reset before initDestPositions enters INITIAL so arrivals from an
    /// earlier match are not counted. The positions are saved right after the centre layout and
    /// keeper placement, before the teams are sent toward the entrances.
    /// </summary>
    public override void setTeams(Team bottomTeam, Team topTeam, Ball ball, bool playerOwnsBall = true) {
        playersEndedCounter = 0;
        base.setTeams(bottomTeam, topTeam, ball, playerOwnsBall);
        placeOnCenter(playerOwnsBall);
        playerTeam.placeGoalKeeper(getBramka(playerTeam));
        opponentTeam.placeGoalKeeper(getBramka(opponentTeam));
        for (int i = 0; i < bramki.Length; i++) {
            bramki[i].init(this);
        }
        updateTeamsWatch();
        playerTeam.savePlayersPositions();
        opponentTeam.savePlayersPositions();
        lastBallTaken = Time.time;
        initDestPositions();
    }

    /// <summary>
    /// Uses topPoint and bottomPoint as the corners of the formation area.
    /// </summary>
    protected override void arrangePlayers(List<Player> playerPlayers, List<Player> opponentPlayers) {
        arrangePlayers(playerPlayers, opponentPlayers, topPoint.position, bottomPoint.position);
    }

    /// <summary>
    /// Checks every pair once. Two players closer than minPlayersDist both along z and in straight
    /// distance are pushed apart along x, minPlayersDist in total, around their midpoint, with the
    /// one further left going left. With a minPlayersDist of 1, players at x 0 and 0.2 go to -0.4
    /// and 0.6. The aiming player moves only when shiftAiming is set, and a player taking a throw
    /// never moves.
    /// </summary>
    protected void redistribute(List<Player> pl1, bool shiftAiming) {
        int j = 0;
        for (int i = 0; i < pl1.Count; i++) {
            for (j = i + 1; j < pl1.Count; j++) {
                if (Mathf.Abs(pl1[i].transform.position.z - pl1[j].transform.position.z) < minPlayersDist && Vector3.Distance(pl1[i].transform.position, pl1[j].transform.position) < minPlayersDist) {
                    Vector3 delta = pl1[j].transform.position - pl1[i].transform.position;
                    Vector3 center = pl1[i].transform.position + delta / 2.0f;
                    delta = new Vector3(pl1[j].transform.position.x > pl1[i].transform.position.x ? 1.0f : -1.0f, 0.0f, 0.0f);
                    delta *= minPlayersDist;
                    if (shiftAiming || pl1[i] != gameEngine.getAimingPlayer())
                    if (!pl1[i].isThrowingOut()) {
                        pl1[i].goTo(center - delta / 2.0f, RunToSpotType.SHIFT, 0.0f);
                    }
                    if (shiftAiming || pl1[j] != gameEngine.getAimingPlayer())
                    if (!pl1[j].isThrowingOut()) {
                        pl1[j].goTo(center + delta / 2.0f, RunToSpotType.SHIFT, 0.0f);
                    }
                }
            }
        }
    }

    public override void handleMatchEnd() {
        base.handleMatchEnd();
        Debug.Log("Handling match end!"+ Time.time);
        stopPlaygroundMove();
    }

    /// <summary>
    /// Collects both teams' players minus each team's current player; only the first match is
    /// removed. The second search starts at opponentsCount so it scans only the player team's
    /// entries.
    /// </summary>
    protected void redistributePlayers(bool shiftAiming = true) {
        List<Player> pl1 = new List<Player>();
        pl1.AddRange(opponentTeam.getAllPlayers());
        for (int i = 0; i < pl1.Count; i++) {
            if (pl1[i] == opponentTeam.getCurrentPlayer()) {
                pl1.RemoveAt(i);
                break;
            }
        }
        int opponentsCount = pl1.Count;
        pl1.AddRange(playerTeam.getAllPlayers());
        for (int i = opponentsCount; i < pl1.Count; i++) {
            if (pl1[i] == playerTeam.getCurrentPlayer()) {
                pl1.RemoveAt(i);
                break;
            }
        }
        redistribute(pl1, shiftAiming);
    }

	/// <summary>
	/// When goalKeeper is false the teams are placed around the centre again. The team given the
	/// ball gets it, and its holder's defender or attacker is assigned. Positions are saved
	/// afterwards, and the null checks allow a setup without an opponent team.
	/// </summary>
	public override void reinit(bool playerOwnsBall, bool goalKeeper) {
		base.reinit(playerOwnsBall, goalKeeper);
		playerTeam.placeGoalKeeper(getBramka(playerTeam));
        opponentTeam.placeGoalKeeper(getBramka(opponentTeam));
		playerTeam.setFirstPlayer(goalKeeper);
		opponentTeam.setFirstPlayer(goalKeeper);
		if (!goalKeeper) {
			placeOnCenter(playerOwnsBall);
		}
		if (playerOwnsBall) {
            playerTeam.setBall(currentBall);
            setMovableForPlayer(playerTeam.getCurrentPlayer(), false);
        } else {
            if (opponentTeam != null) {
                opponentTeam.setBall(currentBall);
                setMovableForPlayer(opponentTeam.getCurrentPlayer(), false);
            }
        }
        playerTeam.savePlayersPositions();
        if (opponentTeam != null) {
            opponentTeam.savePlayersPositions();
        }
        currentState = EnvState.PLAYING;
	}

    /// <summary>
    /// Builds six rows from bottomRightPoint.z up to topLeftPoint.z in five equal z steps. Each row
    /// takes its players from both teams, shuffles them, chains them rightward from the origin with
    /// random gaps, then shifts the whole row to a random x inside the area. Every row must receive
    /// at least one player, because randomizedTeam[0] is read unconditionally.
    /// </summary>
    protected void arrangePlayers(List<Player> bottomPlayers, List<Player> topPlayers, Vector3 topLeftPoint, Vector3 bottomRightPoint) {
        float lines = bottomTeamLines.Length - 1;
        float deltaZ = (topLeftPoint.z - bottomRightPoint.z) / lines;
        Vector3 deltaVert = new Vector3(0.0f, 0.0f, deltaZ);
        Vector3 startPointBottom = new Vector3(topLeftPoint.x, bottomRightPoint.y, bottomRightPoint.z);
        Vector3 endPointBottom = new Vector3(bottomRightPoint.x, bottomRightPoint.y, bottomRightPoint.z);
        Vector3 startPointTop = startPointBottom, endPointTop = endPointBottom;
        List<Player> currentTeam = new List<Player>();
        int currBottomPlayer = 0, currTopPlayer = topPlayers.Count - 1;
        for (int i = 0; i < bottomTeamLines.Length; i++) {
            currentTeam.Clear();
            for (int j = 0; j < bottomTeamLines[i] && currBottomPlayer < bottomPlayers.Count; j++, currBottomPlayer++) {
                currentTeam.Add(bottomPlayers[currBottomPlayer]);
            }
            for (int j = 0; j < topTeamLines[i] && currTopPlayer >= 0; j++, currTopPlayer--) {
                currentTeam.Add(topPlayers[currTopPlayer]);
            }
            List<Player> randomizedTeam = randomize(currentTeam);
            randomizedTeam[0].transform.position = Vector3.zero;
            for (int j = 1; j < randomizedTeam.Count; j++) {
                float delta = minDeltas[i] + Random.value * (maxDeltas[i] - minDeltas[i]);
                randomizedTeam[j].transform.position = randomizedTeam[j - 1].transform.position + Vector3.right * delta;
            }
            // The random x range grows with row size: pr is rest * count / 8. Example: area width
            // 10, row width 3 and 4 players give rest 7 and pr 3.5, so the row's left end falls
            // between startPointTop.x and startPointTop.x + 7.
            float half = randomizedTeam.Count / 4.0f;
            float rowWidth = randomizedTeam[randomizedTeam.Count - 1].transform.position.x - randomizedTeam[0].transform.position.x;
            float rest = endPointTop.x - startPointTop.x - rowWidth;
            float pr = rest * half / 2.0f;
            float left = startPointTop.x + rest / 2.0f - pr;
            float right = startPointTop.x + rest / 2.0f + pr;
            float rn = left + Random.value * (right - left);
            // The players' z is 0 after the chaining above, so this shift puts the row at
            // startPointBottom.z, which advances one step per row.
            Vector3 sh = new Vector3(rn, 0.0f, startPointBottom.z);
            shiftPlayers(randomizedTeam, sh);
            startPointBottom += deltaVert;
        }
    }

    /// <summary>
    /// Adds an independent random z offset in the range min to max to each player.
    /// </summary>
    protected void shiftPlayersVerticaly(List<Player> players, float min, float max) {
        for (int i = 0; i < players.Count; i++) {
            float delta = min +Random.value * (max - min);
            Vector3 sh = new Vector3(0.0f, 0.0f, delta);
            players[i].transform.position += sh;
        }
    }

    /// <summary>
    /// Does nothing outside normal play. While the ball is neither landed nor owned, both teams
    /// watch it; otherwise only the current players do. checkAttack runs on every update.
    /// </summary>
    public override void updateEnvironment(float matchFactor) {
        if (isPlaying()) {
            base.updateEnvironment(matchFactor);
            if (!ballLanded && !currentBall.isOwned()) {
                updateTeamsWatch();
            } else {
                updateCurrentPlayersWatch();
            }
            checkAttack();
        }
    }

    /// <summary>
    /// A bounce outside the playing rectangle does nothing, and canRun false stops keepers from
    /// running here. Inside, the nearest player of each team follows the ball; a different player
    /// already chasing in that team's slot is stopped first. While waiting for a penalty result, a
    /// bounce is treated like a shot target.
    /// </summary>
    public override void handleBallBounced(Ball ball) {
        if (ball.isPlaying() && isPlaying()) {
            if (!checkNeedRun(ball.transform.position, false)) {
                return;
            }
            float dist1 = 0.0f, dist2 = 0.0f;
            Bramka br = getBramka(opponentTeam);
            Bramka br1 = getBramka(playerTeam);
            Player pl = playerTeam.getNearestPlayer(ball.transform.position, out dist1, br.goalKeeperField, br1.goalKeeperField, false);
            Player pl1 = opponentTeam.getNearestPlayer(ball.transform.position, out dist2, br.goalKeeperField, br1.goalKeeperField, false);
            if (pl != null) {
                if (runningPlayers != null && pl != runningPlayers[0] && runningPlayers[0] != null) {
                    runningPlayers[0].stopRunning();
                }
                pl.startFollow(ball.transform);
                if (runningPlayers == null) {
                    runningPlayers = new Player[2];
                }
                runningPlayers[0] = pl;
            }
            if (pl1 != null) {
                if (runningPlayers != null && pl1 != runningPlayers[1] && runningPlayers[1] != null) {
                    runningPlayers[1].stopRunning();
                }
                pl1.startFollow(ball.transform);
                if (runningPlayers == null) {
                    runningPlayers = new Player[2];
                }
                runningPlayers[1] = pl1;
            }
        } else if (ball.isPlaying() && currentState == EnvState.WAIT_FOR_PENALTY_RESULT) {
            handleGoPlayersTo(ball.transform.position);
        }
    }

    /// <summary>
    /// Movement is allowed in normal play and while a corner or throw-in is being set up.
    /// </summary>
    public override bool canBeMoved() {
        return isPlaying() || currentState == EnvState.WAIT_FOR_OUT;
    }

    public IEnumerator scheduledPlayerTakesBall(Player pl, float timeout) {
        yield return new WaitForSeconds(timeout);
        handlePlayerTakesBall(pl);
    }

	/// <summary>
	/// Ignored after the match ends. In a penalty, a take while the shot is in flight counts as a
	/// save; otherwise only the camera follows a human-team taker. In normal play, players are
	/// spread out, chasers stop, a defender or attacker is assigned, the camera follows unless a
	/// first-touch shot happens, and the take timer restarts.
	/// </summary>
	public override void handlePlayerTakesBall(Player pl, bool immediate = false) {
        if (currentState == EnvState.END) {
            return;
        }

        base.handlePlayerTakesBall(pl, immediate);
        if (isPenalty()) {
            if (currentState == EnvState.WAIT_FOR_PENALTY_RESULT) {
                handlePenaltyDefended();
            } else {
                if (pl.getTeam().isPlayer()) {
                    gameEngine.focusPlayerWithBall(pl);
                }
            }
            return;
        }
        redistributePlayers(true);
        stopRunningPlayers();
        setMovableForPlayer(pl, false);
        if (!gameEngine.checkShootFromFirst(pl)) {
            gameEngine.focusPlayerWithBall(pl);
        }
        lastBallTaken = Time.time;
    }

    /// <summary>
    /// Returns to WAIT_FOR_PENALTY, so further ball events in this attempt are not counted again.
    /// </summary>
    protected void handlePenaltyDefended() {
        currentState = EnvState.WAIT_FOR_PENALTY;
        gameEngine.onPenaltyDefended(shootingPenaltyPlayer.getTeam());
    }

    /// <summary>
    /// A holder taking a throw gets no response. If an opponent holds the ball, the human team's
    /// nearest player, or its keeper as a fallback, becomes the controlled player and aims at the
    /// holder. If the human team holds it, the opponent's nearest player, or with all set its
    /// nearest blocking player, starts attacking.
    /// </summary>
    protected override void setMovableForPlayer(Player pl, bool all = false) {
        Player closest = null;
        if (pl.isThrowingOut()) {
            return;
        }
        if (pl.getTeam() == opponentTeam) {
            Team oppositeTeam = getOppositeTeam(pl.getTeam());
            float dist;
            closest = oppositeTeam.getNearestPlayer(pl.transform.position, out dist, opponentTeam.getBramka().goalKeeperField, playerTeam.getBramka().goalKeeperField, false);
            if (closest == null) {
                closest = oppositeTeam.getGoalKeeper();
            }
            if (closest != null) {
                playerTeam.setCurrentMovable(closest);
                gameEngine.notifyCurrentMovableChanged(closest);
                closest.setAimingMove(true, pl.transform, 0.0f);
            }
        } else {
            Team oppositeTeam = getOppositeTeam(pl.getTeam());
            float dist;
            float distToGoal = Vector3.Distance(pl.transform.position, opponentTeam.getBramka().transform.position);
            // Inside 2.5 units distToGoal - 2.5 is negative, so the random test always passes and
            // the blocking player is always chosen; for example a distance of 2 gives a threshold
            // of -0.5.
            if (distToGoal < 2.5f && Random.value > distToGoal - 2.5f) {
                all = true;
            }
            closest = all ? oppositeTeam.getNearestBlockingPlayer(pl) : oppositeTeam.getNearestPlayer(pl.transform.position, out dist, opponentTeam.getBramka().goalKeeperField, playerTeam.getBramka().goalKeeperField, false);
            if (closest != null) {
                opponentTeam.setCurrentPlayer(closest);
                closest.startAttack(pl.transform);
                // The attacker leaves the chaser slot so a later stopRunningPlayers does not stop
                // his attack.
                if (runningPlayers != null && runningPlayers[1] == closest) {
                    runningPlayers[1] = null;
                }
            }
        }
    }

    /// <summary>
    /// The timestamp is reset on every trigger, so the escalation fires at most once per
    /// ballTakeTimeout (5 s). It applies only while the human team holds the ball and its holder is
    /// not throwing.
    /// </summary>
    protected void checkAttack() {
        if (Time.time - lastBallTaken > ballTakeTimeout) {
            lastBallTaken = Time.time;
            if (playerTeam.ownsBall() && !playerTeam.getCurrentPlayer().isThrowingOut()) {
                setMovableForPlayer(playerTeam.getCurrentPlayer(), true);
            }
        }
    }

    protected void stopAttackers() {
        opponentTeam.stopAttacking();
    }

    /// <summary>
    /// A free ball landing in normal play sends the nearest players to it. Otherwise, if a penalty
    /// shot was in flight, the landing counts as a save.
    /// </summary>
    public override void handleBallLanded(Ball bl) {
        base.handleBallLanded(bl);
		if (currentState == EnvState.END) {
            return;
        }
        if (!bl.isOwned() && bl.isPlaying() && !isPenalty()) {
            handleGoPlayersTo(bl.transform.position);
        }
        else
        if (currentState == EnvState.WAIT_FOR_PENALTY_RESULT) {
            handlePenaltyDefended();
        }
    }

	public Bramka getTopBramka()
	{
		return bramki[0];
	}

    /// <summary>
    /// Edges are inclusive, and topLeft must carry the smaller x and the larger z; for example
    /// (0,0,0) lies inside topLeft (-1,0,1) and bottomRight (1,0,-1).
    /// </summary>
    public static bool isPointInRect(Vector3 point, Vector3 topLeft, Vector3 bottomRight) {
        if (point.x >= topLeft.x && point.x <= bottomRight.x && point.z >= bottomRight.z && point.z <= topLeft.z) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true only for points inside the corners' rectangle, edges included. A point beyond
    /// the top line and within the corners' x span makes the opponent keeper run, and beyond the
    /// bottom line the human team's keeper, unless the human controls that keeper. A running keeper
    /// replaces runningPlayers with a fresh array holding only him.
    /// </summary>
    protected bool checkNeedRun(Vector3 pos, bool canRun = true) {
        if (pos.z > topCorner.position.z) {
            if (pos.x >= topCorner.position.x && pos.x <= bottomCorner.position.x) {
                if (canRun && opponentTeam.getGoalKeeper().canRun()) {
                    runGoalKeeper(opponentTeam, pos, opponentTeam.getBramka().getGoalKeeperPosition().z);
                    runningPlayers = new Player[2];
                    runningPlayers[1] = opponentTeam.getGoalKeeper();
                }
            }
            return false;
        } else
        if (pos.z < bottomCorner.position.z) {
            if (pos.x >= topCorner.position.x && pos.x <= bottomCorner.position.x) {
                if (canRun && !playerTeam.hasAimingMovableGoalKeeper() && playerTeam.getGoalKeeper().canRun()) {
                    runGoalKeeper(playerTeam, pos, playerTeam.getBramka().getGoalKeeperPosition().z);
                    runningPlayers = new Player[2];
                    runningPlayers[0] = playerTeam.getGoalKeeper();
                }
            }
            return false;
        }
        if (pos.x < topCorner.position.x) {
            return false;
        }
        if (pos.x > bottomCorner.position.x) {
            return false;
        }
        return true;
    }

	protected void healPlayers()
	{
		playerTeam.healPlayers();
		opponentTeam.healPlayers();
	}

    /// <summary>
    /// Stops the human team's current player from aiming, if he is movable.
    /// </summary>
    public void clearPlayerMovable() {
        if (playerTeam.getCurrentPlayer() != null && playerTeam.getCurrentPlayer().isMovable()) {
            playerTeam.getCurrentPlayer().setAimingMove(false, null, 0.0f);
        }
    }

    /// <summary>
    /// Only an AI keeper reacts here; a human keeper dives through handleGoalie. A target beyond
    /// the top line within the corners' x span makes him run the keeper route. Otherwise a target
    /// past the z of bramki[0]'s second keeper-field transform and between the two fields' x values
    /// sends him straight to it.
    /// </summary>
    protected void handlePenaltyShoot(Vector3 pos) {
        Team t = defendingPenaltyGoalie.getTeam();
        if (!t.isPlayer()) {
            if (pos.z > topCorner.position.z) {
                if (pos.x >= topCorner.position.x && pos.x <= bottomCorner.position.x) {
                    runGoalKeeper(t, pos, opponentTeam.getBramka().getGoalKeeperPosition().z);
                    runningPlayers = new Player[2];
                    runningPlayers[1] = t.getGoalKeeper();
                }
            } else {
                Transform left = bramki[0].goalKeeperField[0];
                Transform right = bramki[0].goalKeeperField[1];
                if (pos.z > right.position.z) {
                    if (pos.x <= right.position.x && pos.x >= left.position.x) {
                        runningPlayers = new Player[2];
                        runningPlayers[1] = t.getGoalKeeper();
                        runningPlayers[1].goTo(pos, RunToSpotType.TO_BALL, 0.0f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// pos is where the ball is headed. Penalties go to handlePenaltyShoot. A target outside the
    /// rectangle only lets a keeper react. Otherwise the nearest player of each team runs to it,
    /// and runningPlayers is replaced, so a team with no nearest player leaves a null slot.
    /// </summary>
    public override void handleGoPlayersTo(Vector3 pos) {
        float dist1 = 0.0f, dist2 = 0.0f;
        if (isPenalty()) {
            handlePenaltyShoot(pos);
            return;
        }
        if (!checkNeedRun(pos)) {
            return;
        }
        Player pl = playerTeam.getNearestPlayer(pos, out dist1, opponentTeam.getBramka().goalKeeperField, playerTeam.getBramka().goalKeeperField, !playerTeam.hasAimingMovableGoalKeeper());
        Player pl1 = opponentTeam.getNearestPlayer(pos, out dist2, opponentTeam.getBramka().goalKeeperField, playerTeam.getBramka().goalKeeperField);

        if (pl != null) {
            Debug.Log("Found player 1");
            pl.goTo(pos, RunToSpotType.TO_BALL, 0.0f);
        }
        if (pl1 != null) {
            Debug.Log("Found player 2");
            pl1.goTo(pos, RunToSpotType.TO_BALL, 0.0f);
        }
        runningPlayers = new Player[2];
        runningPlayers[0] = pl;
        runningPlayers[1] = pl1;
    }

    /// <summary>
    /// The human team's chaser becomes the current player only if he is within firstBallDistance (2
    /// units) of pos; otherwise the team has no current player.
    /// </summary>
    public override void setReadyForAimPlayer(Vector3 pos) {
        if (runningPlayers != null && runningPlayers[0] != null) {
            if (Vector3.Distance(runningPlayers[0].transform.position, pos) < firstBallDistance) {
                playerTeam.setCurrentPlayer(runningPlayers[0]);
                runningPlayers[0].showSelection(0);
            } else {
                playerTeam.setCurrentPlayer(null);
            }
        } else {
            playerTeam.setCurrentPlayer(null);
        }
    }

    /// <summary>
    /// Requires a last-touch player. Over the top line, a human-team touch leads to a reinit and an
    /// opponent touch gives the human team a corner; the bottom line mirrors this. A side line
    /// gives a throw-in to the team that did not touch last.
    /// </summary>
    public override void handleOut(OutType type, Ball ball) {
        base.handleOut(type, ball);
        if (isPenalty()) {
            if (currentState == EnvState.WAIT_FOR_PENALTY_RESULT) {
                handlePenaltyDefended();
            }
            Debug.Log("Returning on penalty " + Time.time);
            return;
        }
        stopAttackers();
        if (currentState == EnvState.END) {
            Debug.Log("Returning on end " + Time.time);
            return;
        }
        Player pl = ball.getLastTouchPlayer();
        if (type == OutType.TOP) {
            if (pl.getTeam().isPlayer()) {
                outReinit(playerTeam, type);
            } else {
                handleCorner(ball, type, playerTeam, "CORNER!");
            }
        } else if (type == OutType.BOTTOM) {
            if (!pl.getTeam().isPlayer()) {
                outReinit(opponentTeam, type);
            } else {
                handleCorner(ball, type, opponentTeam, "CORNER!");
            }
        } else if (type == OutType.LEFT || type == OutType.RIGHT) {
			Team toShoot = getOppositeTeam(pl.getTeam());
			handleCorner(ball, type, toShoot, "OUT!");
		}
    }

    /// <summary>
    /// A corner spot is the corner on the ball's side, nudged 0.3 units toward the origin; for a
    /// corner at (-5,0,8) the nudge is about (0.16,0,-0.25). A throw-in spot stays on the side line
    /// at the ball's z. The taker runs there with the out colliders off, and the teammate nearest
    /// the opposite goal runs to a random spot on the ball's side.
    /// </summary>
    protected void handleCorner(Ball ball, OutType type, Team toShoot, string message) {
        currentState = EnvState.WAIT_FOR_OUT;
        Debug.Log("Handling corner " + Time.time);
        stopRunningPlayers();
        Vector3 ballPos = new Vector3(ball.transform.position.x, 0.0f, ball.transform.position.z);
        if (type == OutType.TOP) {
            if (ballPos.x < 0.0f) {
                ballPos = topCorner.position;
            } else {
                ballPos = new Vector3(bottomCorner.position.x, 0.0f, topCorner.position.z);
            }
            Vector3 delta = Vector3.zero - new Vector3(ballPos.x, 0.0f, ballPos.z);
            delta.Normalize();
            delta *= 0.3f;
            ballPos += delta;
        } else if (type == OutType.BOTTOM) {
            if (ballPos.x < 0.0f) {
                ballPos = new Vector3(topCorner.position.x, 0.0f, bottomCorner.position.z);
            } else {
                ballPos = bottomCorner.position;
            }
            Vector3 delta = Vector3.zero - new Vector3(ballPos.x, 0.0f, ballPos.z);
            delta.Normalize();
            delta *= 0.3f;
            ballPos += delta;
        } else if (type == OutType.LEFT) {
            ballPos = new Vector3(topCorner.position.x, 0.0f, ballPos.z);
        } else {
            ballPos = new Vector3(bottomCorner.position.x, 0.0f, ballPos.z);
        }
        float dist;
        Player taker = toShoot.getNearestPlayer(ballPos, out dist, opponentTeam.getBramka().goalKeeperField, playerTeam.getBramka().goalKeeperField, false);
        // The taker stops being his team's current player until he reaches the spot and
        // notifyPlayerReachedDest hands him the ball.
        if (taker == taker.getTeam().getCurrentPlayer()) {
            taker.getTeam().setCurrentPlayer(null);
        }
        taker.endAttack();
        Debug.Log("Player goes from to: " + taker.transform.position + " " + ballPos + " " + Time.time);
        taker.goTo(ballPos, RunToSpotType.OUT_THROW, 0.0f);
        gameEngine.focusPlayerWithBall(taker);
        gameEngine.playWhistle();
        throwingPlayer = taker;
        throwingPlayer.setOutThrow(type == OutType.LEFT || type == OutType.RIGHT);
        deactivateOuts();
        Vector3 delta1 = Vector3.zero - new Vector3(ballPos.x, 0.0f, ballPos.z);
        Team oppositeTeam = getOppositeTeam(taker.getTeam());
        Vector3 bramkaPos = oppositeTeam.getBramka().transform.position;
        Player opposite = getNearestPlayerExcept(taker.getTeam(), taker, bramkaPos);
        Vector3 pos = oppositeTeam.getRandomBramkaFieldPosition(ballPos.x < 0.0f);
        opposite.goTo(pos, RunToSpotType.TO_BALL);
        delta1.Normalize();
        delta1 *= 1.0f + Random.value;
        // The direction from the spot to the origin, scaled to a random length between 1 and 2
        // units.
        prevThrowingPosition = ballPos + delta1;
        gameEngine.showMessage(message, 1.5f);
    }

    /// <summary>
    /// OUTSIDE lasts until setBallFlying turns it back into PLAYING.
    /// </summary>
    protected void outReinit(Team t, OutType type) {
        currentState = EnvState.OUTSIDE;
        stopRunningPlayers();
        playerTeam.stopCurrent();
        gameEngine.handleReinit("BALL LOST", type, t);
    }

    /// <summary>
    /// Linear scan over the team's players that skips pl and fouled players; returns null when none
    /// qualify.
    /// </summary>
    protected Player getNearestPlayerExcept(Team t, Player pl, Vector3 bramkaPos) {
        float min = Mathf.Infinity, dist;
        Player res = null;
        for (int i = 0; i < t.getPlayers().Count; i++) {
            Player cur = t.getPlayers()[i];
            if (cur != pl && !cur.isFouled()) {
                dist = Vector3.Distance(bramkaPos, cur.transform.position);
                if (dist < min) {
                    min = dist;
                    res = cur;
                }
            }
        }
        return res;
    }

	protected void deactivateOuts()
	{
		for (int i = 0; i < outColliders.Length; i++) {
			outColliders[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs after the throw: outs count again and the thrower runs back toward the pitch.
	/// </summary>
	protected IEnumerator scheduledActivateOuts(float timeout)
	{
		yield return new WaitForSeconds(timeout);
		for (int i = 0; i < outColliders.Length; i++) {
			outColliders[i].gameObject.SetActive(true);
		}
        throwingPlayer.goTo(prevThrowingPosition, RunToSpotType.TO_BALL, 0.0f);
        gameEngine.setDefaultZoom();
    }

    /// <summary>
    /// The three checks are independent. The thrower's arrival gives him the ball at once; for a
    /// corner the camera is aimed 2.5 units inside the corner, which for the human team is one of
    /// the top corners chosen by the sign of the thrower's x. Penalty arrivals turn the shooter to
    /// the bottom side and the keeper to the top.
    /// </summary>
    public override void notifyPlayerReachedDest(Player player, RunToSpotType type) {
        if (type == RunToSpotType.OUT_THROW) {
            if (throwingPlayer == player) {
                handlePlayerTakesBall(throwingPlayer, true);
                if (throwingPlayer.isMakingCorner()) {
                    throwingPlayer.updateCornerSide();
                    Vector3 dest = topCorner.position;
                    if (throwingPlayer.getTeam().isPlayer()) {
                        if (throwingPlayer.transform.position.x > 0.0f) {
                            dest = new Vector3(bottomCorner.position.x, 0.0f, topCorner.position.z);
                        }
                    } else {
                        if (throwingPlayer.transform.position.x > 0.0f) {
                            dest = bottomCorner.position;
                        } else {
                            dest = new Vector3(topCorner.position.x, 0.0f, bottomCorner.position.z);
                        }
                    }
                    Vector3 innerDelta = Vector3.zero - dest;
                    innerDelta.Normalize();
                    innerDelta *= 2.5f;
                    gameEngine.focusCorner(dest + innerDelta);
                }
            }
        }
        if (type == RunToSpotType.SAVED_POS && currentState == EnvState.INITIAL) {
            playersEndedCounter++;
            // The start is triggered only when every player and keeper of both teams has arrived
            // at his saved position. setTeams resets the counter for the next match.
            if (playersEndedCounter == 2 * (getPlayersForTeam() + 1)) {
                handleGameStarted();
            }
        }
        if (type == RunToSpotType.PENALTY_KICK || type == RunToSpotType.PENALTY_DEFEND) {
            penaltyPlayersReady++;
            Debug.Log("Penalty players ready : " + penaltyPlayersReady + " " + Time.time);
            if (player == shootingPenaltyPlayer) {
                shootingPenaltyPlayer.setSide(TeamSide.BOTTOM);
            } else {
                defendingPenaltyGoalie.setSide(TeamSide.TOP);
            }
            // Both players are released together, and the engine is told whether the human shoots.
            if (penaltyPlayersReady == 2) {
                Debug.Log("Activating players" + Time.time);
                currentState = EnvState.PENALTY;
                shootingPenaltyPlayer.setReady(true);
                defendingPenaltyGoalie.setReady(true);
                gameEngine.onPenaltyReady(shootingPenaltyPlayer.getTeam().isPlayer());
            }
        }
    }

    /// <summary>
    /// The take timer restarts so checkAttack does not fire right after the walk-in.
    /// </summary>
    protected override void handleGameStarted() {
        base.handleGameStarted();
        lastBallTaken = Time.time;
    }

    /// <summary>
    /// If the ball is already down the player takes it now; otherwise he is stored in
    /// playerToTakeBall.
    /// </summary>
    public void handlePlayerAchievedDest(Team t, Player pl) {
        if (ballLanded) {
            handlePlayerTakesBall(pl);
            playerToTakeBall = null;
        } else {
            playerToTakeBall = pl;
        }
    }

    /// <summary>
    /// Moves every player by the same offset sh, so the row keeps its spacing.
    /// </summary>
    protected void shiftPlayers(List<Player> players, Vector3 sh) {
        for (int i = 0; i < players.Count; i++) {
            float delta = -maxShift + 2.0f * Random.value * maxShift;
            players[i].transform.position += sh;
		}
    }

    /// <summary>
    /// In a penalty the shot is now in flight, so landing, taking, going out or bouncing decides
    /// the result. In normal play a throw from WAIT_FOR_OUT resumes play and keeps outs disabled
    /// for 0.5 s, an OUTSIDE restart also resumes play, and players are spread out after 0.5 s.
    /// </summary>
    public override void setBallFlying() {
        base.setBallFlying();
        if (isPenalty()) {
            currentState = EnvState.WAIT_FOR_PENALTY_RESULT;
        } else {
            stopAttackers();
            if (currentState == EnvState.WAIT_FOR_OUT) {
                currentState = EnvState.PLAYING;
                StartCoroutine(scheduledActivateOuts(0.5f));
            }
            else
            if (currentState == EnvState.OUTSIDE) {
                currentState = EnvState.PLAYING;
            }
            StartCoroutine(scheduledRedistribute(0.5f));
        }
    }

    IEnumerator scheduledRedistribute(float t) {
        yield return new WaitForSeconds(t);
        redistributePlayers();
    }

    /// <summary>
    /// Draws items uniformly at random without replacement and empties the list it is given,
    /// returning the items in random order.
    /// </summary>
    protected List<Player> randomize(List<Player> ls) {
        List<Player> res = new List<Player>();
        while (ls.Count > 0) {
            // Random.value can return 1.0, so ind is held at Count-1 at most.
            int ind = (int)Mathf.Min(Random.value * ls.Count, ls.Count - 1);
            res.Add(ls[ind]);
            ls.RemoveAt(ind);
        }
        return res;
    }
}
