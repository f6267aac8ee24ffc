// Jobs M1-M12: a match played through the game's own classes, in the scene MatchScene builds,
// frames stepped by EngineHost and the user's taps fed by UserPlayer / Input.SetPointer.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : EngineTest
{
	const float Dt = MenuTaps.Dt;

	// A fresh scene and a friendly match started as the example starts it; the scene's fields
	// may be set first.
	static GameEngine Match(bool winner = false, float difficulty = 1f, Action<GameEngine> setUp = null, int continent = 0)
	{
		GameEngine e = MatchScene.Build(Path.Combine(Path.GetTempPath(), "match-" + Guid.NewGuid().ToString("N") + ".json"), 7);
		setUp?.Invoke(e);
		EngineHost.Step(Dt);
		ContinentTeams c = e.continents[continent];
		e.startMatch(c.teams[0], c.teams[1], difficulty, difficulty, winner);
		return e;
	}

	static GameEngine KickedOff(bool winner = false, float difficulty = 1f, Action<GameEngine> setUp = null)
	{
		GameEngine e = Match(winner, difficulty, setUp);
		Assert.True(Run(() => e.getState() == GameState.PLAYING, 10), "no kick-off");
		return e;
	}

	// Steps frames (the user's hand first, if given) until done() or a cap in game seconds.
	static bool Run(Func<bool> done, float seconds, UserPlayer user = null)
	{
		for (int i = 0; i < seconds / Dt && !done(); i++) {
			user?.Step();
			EngineHost.Step(Dt);
		}
		return done();
	}

	// Where a point of the pitch is on the screen (the camera is orthographic).
	static Vector3 OnScreen(GameEngine e, Vector3 w)
	{
		Camera c = e.cam;
		Vector3 l = c.transform.InverseTransformPoint(w);
		return new Vector3((l.x / (c.orthographicSize * c.aspect) + 1) / 2 * Screen.width, (l.y / c.orthographicSize + 1) / 2 * Screen.height, 0);
	}

	// The user's slingshot: a touch on the holder, a drag behind him for a shot at target (the
	// aim grows for 0.2 s), the release; then the frames until the ball leaves the foot.
	static Player Kick(GameEngine e, Vector3 target)
	{
		Player h = e.environment.getPlayerWithBall();
		Vector3 p = h.transform.position, touch = p - (target - p) / e.crosshair.touchPosDestFactor;
		Input.SetPointer(OnScreen(e, p + Vector3.up * h.getPlayerHeight()), true);
		EngineHost.Step(Dt);
		Assert.True(e.crosshair.isAiming() && e.getAimingPlayer() == h, "no aim");
		for (int i = 0; i < 8; i++) {
			Input.SetPointer(OnScreen(e, touch), true);
			EngineHost.Step(Dt);
		}
		// The crosshair at the target, the dotted line drawn to it.
		Assert.True(Vector3.Distance(e.crosshair.getDestination(), target) < 0.05f, "aimed at " + e.crosshair.getDestination());
		Assert.NotEmpty(e.crosshair.GetComponentsInChildren<Dot>());
		Input.SetPointer(OnScreen(e, touch), false);
		EngineHost.Step(Dt);
		Assert.True(Run(() => !e.ball.isOwned(), 0.5f), "no kick");
		return h;
	}

	// The player of t within a pass (7) of the ball with the most room: the nearest of the other
	// side's is the farthest away.
	static Player Free(GameEngine e, Team t, Team other)
	{
		Vector3 b = e.ball.transform.position;
		return t.getPlayers().Where(p => !p.ownsBall() && Vector3.Distance(p.transform.position, b) < 7).OrderBy(p => other.getPlayers().Min(o => Vector3.Distance(o.transform.position, p.transform.position))).Last();
	}

	// The user's pass at the computer player with the most room (kicked runs as the ball leaves
	// the foot); the computer's side takes it.
	static Player Intercepted(GameEngine e, Action kicked = null)
	{
		Team op = e.environment.getOpponentTeam();
		Kick(e, Free(e, op, e.environment.getPlayerTeam()).transform.position);
		kicked?.Invoke();
		Assert.True(Run(() => op.ownsBall(), 2), "pass not taken");
		return e.environment.getPlayerWithBall();
	}

	// The holder put somewhere, the ball at his foot.
	static Player Place(GameEngine e, Vector3 pos)
	{
		Player h = e.environment.getPlayerWithBall();
		h.transform.position = pos;
		h.setBall(e.ball);
		return h;
	}

	[Fact]
	public void M1_KickOff_teamsWalkInToTheirRowsThenPlayStarts()
	{
		GameEngine e = Match();
		Environment env = e.environment;
		Team a = env.getPlayerTeam(), b = env.getOpponentTeam();
		Assert.Equal(GameState.WAITING_FOR_START, e.getState());
		Assert.All(a.getAllPlayers(), p => Assert.Equal(env.bottomEntrancePosition.position, p.transform.position));
		Assert.All(b.getAllPlayers(), p => Assert.Equal(env.topEntrancePosition.position, p.transform.position));
		Assert.True(Run(() => e.getState() == GameState.PLAYING, 10));
		Assert.InRange(Time.time, 4f, 7f);
		Assert.True(env.isPlaying());
		// Rows of 1,2,3,2,1(,1) from the bottom; the user's front man kicks off from the centre.
		Func<Team, int[]> rows = t => Enumerable.Range(0, 6).Select(i => t.getPlayers().Count(p => Mathf.Abs(p.transform.position.z - (-8.5f + 3.4f * i)) < 1e-3f)).ToArray();
		Assert.Equal(new[] { 1, 2, 3, 2, 1, 0 }, rows(a));
		Assert.Equal(new[] { 1, 2, 2, 3, 1, 1 }, rows(b));
		Assert.Equal(env.boardCenter.position, a.getCurrentPlayer().transform.position);
		Assert.Same(a.getCurrentPlayer(), env.getPlayerWithBall());
		foreach (Team t in new[] { a, b }) {
			Assert.Equal(env.getBramka(t).getGoalKeeperPosition(), t.getGoalKeeper().transform.position);
		}
	}

	[Fact]
	public void M2_UsersDragAndRelease_ballLandsAtTheAimAndIsTaken()
	{
		GameEngine e = KickedOff();
		// To the team-mate with the most room: the nearest of both sides run to the ball.
		Player mate = Free(e, e.environment.getPlayerTeam(), e.environment.getOpponentTeam());
		Vector3 aim = mate.transform.position;
		Player h = Kick(e, aim);
		Vector3? land = null;
		Assert.True(Run(() => {
			Vector3 b = e.ball.transform.position;
			if (land == null && b.y < 0.05f && Vector3.Distance(b, h.transform.position) > 1) land = b;
			return e.ball.isOwned();
		}, 3));
		Assert.InRange(Vector3.Distance(land.Value, aim), 0, 0.8f);
		Assert.Same(mate, e.environment.getPlayerWithBall());
	}

	[Fact]
	public void M3_ComputersTeam_aimsAndShootsByItself_timedByItsStatsAndDifficulty()
	{
		// The aim lasts (timeMin + up to timeRandomness) x (1 - difficulty): 3 s at 0.5 is 1.5 s.
		GameEngine e = KickedOff(difficulty: 0.5f, setUp: g => {
			AiTeamStats s = g.continents[0].teams[1].aiStats;
			s.timeMin = 3;
			s.timeRandomness = 0;
		});
		Player h = Intercepted(e);
		Assert.True(Run(() => e.crosshair.isAiming() && e.getAimingPlayer() == h, 1), "no aim");
		float start = Time.time;
		Assert.True(Run(() => !e.ball.isOwned(), 3), "no shot");
		// The kick leaves the foot 0.1 s after the aim ends.
		Assert.InRange(Time.time - start, 1.55f, 1.7f);
		Assert.True(e.ball.getDestination().z < h.transform.position.z - 1, "not toward the user's goal");
	}

	[Fact]
	public void M4_Goal_countedCelebratedCameraShakesConcedingSideKicksOff()
	{
		GameEngine e = KickedOff(setUp: g => g.restartTimeout = 1);
		Environment env = e.environment;
		Place(e, new Vector3(1.5f, 0, 7));
		Player h = Kick(e, new Vector3(-1f, 0, 11.6f));
		Assert.True(Run(() => e.getState() == GameState.SCORED, 2), "no goal");
		Assert.Equal(1, env.getPlayerTeam().getScore());
		Assert.Equal(0, env.getOpponentTeam().getScore());
		Assert.Equal("GOAL! 1 : 0", e.getLastMessage());
		// The shake leaves the ball and wobbles the camera across, at its depth.
		Vector3 cam = e.cam.transform.position;
		Run(() => false, 0.15f);
		Assert.Equal(cam.z, e.cam.transform.position.z);
		Assert.NotEqual(cam, e.cam.transform.position);
		Run(() => false, 0.45f);
		Assert.Contains(h.animatedModel.state.GetCurrent(0).animationName, new[] { "salto", "bieganie_poslizg" });
		Assert.True(Run(() => e.getState() == GameState.PLAYING, 1), "no restart");
		Player k = env.getPlayerWithBall();
		Assert.Same(env.getOpponentTeam(), k.getTeam());
		Assert.Equal(env.boardCenter.position, k.transform.position);
		// The camera back on the centre.
		Assert.Equal(env.boardCenter.position + new Vector3(0, 15.75f, -15.75f), e.cam.transform.position);
	}

	[Fact]
	public void M5_BallOverTheGoalLine_ballLostThenTheKeeperRestarts()
	{
		GameEngine e = KickedOff();
		Environment env = e.environment;
		Place(e, new Vector3(2.5f, 0, 8));
		Kick(e, new Vector3(3.5f, 0, 12.5f));
		Assert.True(Run(() => e.getState() == GameState.BALL_OUT, 2), "no out");
		Assert.Equal("BALL LOST", e.getLastMessage());
		Assert.True(Run(() => e.getState() == GameState.PLAYING, 2), "no restart");
		Player k = env.getOpponentTeam().getGoalKeeper();
		Assert.Same(k, env.getPlayerWithBall());
		Assert.Equal(env.getTopBramka().getGoalKeeperPosition(), k.transform.position);
	}

	[Fact]
	public void M6_UsersDefenderWalksToTheTouchAndFouls_ballHandedOverFouledGetsUp()
	{
		// The computer holds the ball long (an aim of 10 s at difficulty 0).
		GameEngine e = KickedOff(difficulty: 0, setUp: g => g.continents[0].teams[1].aiStats.timeMin = 10);
		Environment env = e.environment;
		Player h = Intercepted(e);
		Player d = env.getPlayerTeam().getPlayers().Single(p => p.isMovable());
		UserPlayer user = new UserPlayer(e, 7);
		Assert.True(Run(() => Input.GetMouseButton(0), 2, user), "no touch");
		// The finger held on the holder marks the defender's way there.
		Vector3 d0 = d.transform.position;
		Assert.True(Vector3.Distance(d.getAimedMovePosition(), h.transform.position) < 0.05f);
		Run(() => false, 0.2f, user);
		Assert.True(Vector3.Distance(d.transform.position, h.transform.position) < Vector3.Distance(d0, h.transform.position) - 0.3f, "not walking at the touch");
		Assert.True(Run(() => h.isFouled(), 3, user), "no foul");
		Assert.Same(d, env.getPlayerWithBall());
		EngineHost.Step(Dt);
		Assert.Equal("upadek", h.animatedModel.state.GetCurrent(0).animationName);
		Assert.False(h.ballCollider.gameObject.activeInHierarchy);
		PackedSprite trace = h.traceLocation.GetComponentInChildren<PackedSprite>();
		float fouled = Time.time;
		Assert.True(Run(() => !h.isFouled(), 6), "never got up");
		Assert.InRange(Time.time - fouled, 3f, 5.1f);
		Assert.True(h.ballCollider.gameObject.activeInHierarchy);
		// The trace of his fall stays on the pitch as he gets up.
		Assert.Same(h.transform.parent, trace.transform.parent);
	}

	[Fact]
	public void M7_KeeperComesOutForTheBallInHisAreaThenWalksBackAfterHisPass_DivesAtShotsOnTarget()
	{
		GameEngine e = KickedOff(setUp: g => g.continents[0].teams[1].aiStats.goalKeeperBackSpeed = 4);
		Player k = e.environment.getOpponentTeam().getGoalKeeper();
		Vector3 home = k.transform.position;
		// A ball across the computer's goal area comes to rest inside it.
		Place(e, new Vector3(-4, 0, 9.15f));
		Kick(e, new Vector3(-1.3f, 0, 9.5f));
		Assert.True(Run(() => k.ownsBall(), 5), "keeper never took the ball");
		Assert.True(Vector3.Distance(k.transform.position, home) > 0.8f, "keeper stayed home");
		Assert.True(Run(() => !e.ball.isOwned(), 2), "keeper never passed");
		Assert.True(Run(() => k.transform.position == home, 6), "keeper never walked back");
		// From a dive off his line he walks back at his side's back speed (4, his run is 2).
		k.performParada(home + Vector3.right);
		Assert.True(Run(() => k.transform.position.x > home.x + 0.3f, 1), "no dive");
		Assert.True(Run(() => k.animatedModel.state.GetCurrent(0).animationName == "bieganie", 6), "keeper never came back from his dive");
		float x = k.transform.position.x;
		EngineHost.Step(Dt);
		Assert.InRange((x - k.transform.position.x) / Dt, 3.9f, 4.1f);

		// The computer's keeper (at his best) dives at the user's shot on target, in play and from
		// the spot.
		Action<GameEngine> best = g => g.continents[0].teams[1].aiStats.goalKeeperInput = 3f;
		Func<GameEngine, bool> dived = g => g.environment.getOpponentTeam().getGoalKeeper().animatedModel.state.GetCurrent(0).animationName == "parada_bram";
		e = KickedOff(setUp: best);
		Place(e, new Vector3(1.5f, 0, 7));
		Kick(e, new Vector3(-0.8f, 0, 11.6f));
		Assert.True(Run(() => dived(e), 1), "no dive in play");
		e = ShootOut(best);
		Assert.True(Run(() => e.environment.shouldHandlePenalty() && e.environment.getPlayerWithBall().canBeMoved(), 5), "no penalty");
		Kick(e, new Vector3(0.8f, 0, 11.6f));
		Assert.True(Run(() => dived(e), 1), "no dive at the penalty");
	}

	[Fact]
	public void M8_Clock_drawGoesToExtraTimeThenTheMatchEndsWithItsWinner()
	{
		GameEngine e = KickedOff(winner: true, setUp: g => {
			g.phaseTimes = new float[] { 1, 0.5f, 1, 0.5f };
			g.restartTimeout = 1;
		});
		Assert.True(Run(() => e.getState() == GameState.EXTRA_TIME, 2), "no extra time");
		Assert.InRange(Time.time, 6.5f, 6.7f);
		Assert.Equal("EXTRA TIME!", e.getLastMessage());
		// Into the far corner, past the keeper's dive.
		Place(e, new Vector3(1.5f, 0, 7));
		Kick(e, new Vector3(-1f, 0, 11.6f));
		Assert.True(Run(() => e.getState() == GameState.ENDED, 4), "no end");
		Assert.Equal(1, e.environment.getPlayerTeam().getScore());
		Assert.Equal(0, e.environment.getOpponentTeam().getScore());
		Assert.Equal("WINNER!", e.getLastMessage());
		Assert.Null(e.getPenaltyKicks(true));
	}

	// Phases of 0.1 s from the kick-off to the shoot-out (a draw when a winner is needed).
	static GameEngine ShootOut(Action<GameEngine> setUp = null)
	{
		GameEngine e = KickedOff(winner: true, setUp: g => {
			g.phaseTimes = new float[] { 0.1f, 0.1f, 0.1f, 0.1f };
			setUp?.Invoke(g);
		});
		Assert.True(Run(() => e.getState() == GameState.PENALTIES, 1), "no shoot-out");
		return e;
	}

	[Fact]
	public void M9_ShootOut_kicksInTurnUsersKeeperDivesByTapUntilDecided()
	{
		GameEngine e = ShootOut(g => g.restartTimeout = 1);
		UserPlayer user = new UserPlayer(e, 7);
		Player k = e.environment.getPlayerTeam().getGoalKeeper();
		float x0 = 0;
		int frames = -1, side = 0, dives = 0;
		Assert.True(Run(() => {
			int p = e.getPenaltyKicks(true).Count, o = e.getPenaltyKicks(false).Count;
			// The user kicks first, then in turn.
			Assert.InRange(p - o, 0, 1);
			// A tap left or right of the middle: the keeper dives that way.
			bool diving = k.animatedModel.state.GetCurrent(0).animationName == "parada_bram";
			if (diving && frames < 0) {
				side = Input.mousePosition.x < Screen.width / 2f ? -1 : 1;
				frames = 0;
			}
			if (frames >= 0 && ++frames == 10) {
				Assert.Equal(side, Math.Sign(k.transform.position.x - x0));
				dives++;
			}
			if (!diving) {
				frames = -1;
				x0 = k.transform.position.x;
			}
			return e.getState() == GameState.ENDED;
		}, 70, user), "not decided");
		Assert.True(e.isShootOutDecided());
		Assert.True(dives > 0);
		int pg = e.getPenaltyKicks(true).Count(s => s == ShootState.SHOT), og = e.getPenaltyKicks(false).Count(s => s == ShootState.SHOT);
		Assert.Equal(pg > og ? "WINNER!" : "LOSER!", e.getLastMessage());
	}

	[Fact]
	public void M10_Camera_followsBallAndHolderThenFocusesAndZoomsOnTheCorner()
	{
		// The computer takes its corner after a second or more (difficulty 0).
		GameEngine e = KickedOff(difficulty: 0);
		Environment env = e.environment;
		Transform c = e.cam.transform;
		Place(e, new Vector3(2, 0, -4));
		Kick(e, new Vector3(3.5f, 0, -12.5f));
		Run(() => false, 0.3f);
		// Behind and above the ball in flight.
		Assert.InRange(c.position.y, 15f, 17f);
		Assert.True(Run(() => e.getLastMessage() == "CORNER!", 2), "no corner");
		Player t = env.getOpponentTeam().getPlayers().Single(p => p.isThrowingOut());
		Vector3 gap = Vector3.zero;
		Assert.True(Run(() => {
			if (t.ownsBall()) return true;
			gap = c.position - t.transform.position;
			return false;
		}, 5), "no taker at the corner");
		// Following the taker from behind on his way (x kept on the pitch), then on the corner,
		// zoomed out.
		Vector3 want = new Vector3(Mathf.Clamp(t.transform.position.x, -3.9f, 3.9f) - t.transform.position.x, 15.75f, -17f);
		Assert.True(Vector3.Distance(gap, want) < 0.6f, "not following the taker: " + gap);
		// The taker on the corner spot, 0.3 in from the flag.
		Vector3 corner = env.bottomCorner.position;
		Assert.True(Vector3.Distance(corner - corner.normalized * 0.3f, t.transform.position) < 1e-3f);
		corner -= corner.normalized * 2.5f;
		Run(() => false, 0.6f);
		Assert.Equal(e.cornerZoom, e.cam.orthographicSize);
		Assert.True(Vector3.Distance(corner + new Vector3(0, 15.75f, -15.75f), c.position) < 1e-3f);
		Assert.True(e.ball.isOwned());
		Assert.True(Run(() => e.cam.orthographicSize == e.defaultZoom, 4), "no zoom back");

		// The user's defender wins the ball with a slide, the finger still down: the camera goes to
		// him, from behind.
		e = KickedOff(difficulty: 0, setUp: g => g.continents[0].teams[1].aiStats.timeMin = 10);
		Player h = Intercepted(e);
		Assert.True(Run(() => h.isFouled(), 5, new UserPlayer(e, 7)), "no tackle");
		Assert.True(Input.GetMouseButton(0));
		Run(() => false, 1.5f);
		Player d = e.environment.getPlayerWithBall();
		Assert.True(d.getTeam().isPlayer());
		Vector3 behind = d.transform.position + new Vector3(0, 15.75f, -12.25f);
		behind.x = Mathf.Clamp(behind.x, -3.9f, 3.9f);
		Assert.True(Vector3.Distance(behind, e.cam.transform.position) < 0.1f, "camera off the holder: " + (e.cam.transform.position - behind));
	}

	[Fact]
	public void M11_Referee_bubbleShowsTheMessageThenHidesTicksInTheShootOut()
	{
		GameEngine e = Match(winner: true, setUp: g => g.phaseTimes = new float[] { 0.1f, 0.1f, 0.1f, 0.1f });
		// One of the referee's three looks.
		Assert.Contains(e.sedzia.skeletonAnimation.skeleton.skinName, new[] { "czarny", "azjata", "bialy" });
		Chmurka ch = e.sedzia.chmurka;
		Assert.Equal("KICK OFF!", ch.labelCenter.Text);
		Assert.Equal("", ch.label.Text);
		Assert.True(ch.gameObject.activeInHierarchy && e.sedzia.sedziaPanels[0].gameObject.activeInHierarchy);
		Assert.False(ch.oknoObject.activeInHierarchy);
		float shown = Time.time;
		Assert.True(Run(() => !ch.gameObject.activeInHierarchy, 3), "bubble never hid");
		Assert.InRange(Time.time - shown, 2f, 2.1f);
		Assert.False(e.sedzia.sedziaPanels[0].gameObject.activeInHierarchy);
		UserPlayer user = new UserPlayer(e, 7);
		Assert.True(Run(() => e.getPenaltyKicks(true) != null && e.getPenaltyKicks(true).Count == 1, 15, user), "no penalty kick");
		bool goal = e.getPenaltyKicks(true)[0] == ShootState.SHOT;
		Assert.True(ch.gameObject.activeInHierarchy);
		Assert.Equal(goal ? "GOAL!" : "MISSED!", ch.label.Text);
		Assert.Equal("", ch.labelCenter.Text);
		Assert.True(ch.oknoObject.activeInHierarchy);
		Assert.Equal(goal, ch.okObject.activeInHierarchy);
		Assert.Equal(!goal, ch.noObject.activeInHierarchy);
	}

	[Fact]
	public void M12_Sounds_whistleKickFoulSlideAndTheContinentsMusic()
	{
		GameEngine e = Match(difficulty: 0, continent: 1, setUp: g => g.continents[1].teams[1].aiStats.timeMin = 10);
		Func<ClipType, AudioSource> src = t => e.soundBanks.Single(b => b.type == t).audSource;
		Action hush = () => { foreach (SoundBank b in e.soundBanks) b.audSource.Stop(); };
		// The user's team is African: the African track, and nothing else.
		Assert.Equal(new[] { (int)MusicType.AFRICA }, Enumerable.Range(0, e.musicBanks.Length).Where(i => e.musicBanks[i].audSource.isPlaying));
		Assert.Same(e.musicBanks[1].clips[0], e.musicBanks[1].audSource.clip);
		Assert.False(src(ClipType.WHISTLE).isPlaying);
		Assert.True(Run(() => e.getState() == GameState.PLAYING, 10));
		Assert.True(src(ClipType.WHISTLE).isPlaying);
		hush();
		// The user's pass, as the ball leaves the foot.
		Player h = Intercepted(e, () => {
			Assert.True(src(ClipType.KICK).isPlaying);
			Assert.Same(e.soundBanks.Single(b => b.type == ClipType.KICK).clips[0], src(ClipType.KICK).clip);
			Assert.False(src(ClipType.FOUL).isPlaying || src(ClipType.SLIDE).isPlaying || src(ClipType.WHISTLE).isPlaying);
		});
		hush();
		// The user's defender runs into the holder: he falls (foul) and the tackler slides.
		Assert.True(Run(() => h.isFouled(), 4, new UserPlayer(e, 7)), "no foul");
		EngineHost.Step(Dt);
		Assert.True(src(ClipType.FOUL).isPlaying && src(ClipType.SLIDE).isPlaying);
		Assert.False(src(ClipType.KICK).isPlaying);
	}

	// The user's kicks go into the top goal (T) or the bottom one (B), the computer's are given as
	// scored (A) or missed (a); after each, whether the shoot-out is decided.
	static string Kicks(GameEngine e, string kicks)
	{
		Environment env = e.environment;
		Team b = env.getOpponentTeam();
		string decided = "";
		foreach (char c in kicks) {
			if (c == 'T') env.getTopBramka().handleScored(e.ball);
			if (c == 'B') env.bramki[1].handleScored(e.ball);
			if (c == 'A') e.handleScored(b);
			if (c == 'a') e.onPenaltyDefended(b);
			decided += e.isShootOutDecided() ? "T" : "F";
		}
		return decided;
	}

	[Fact]
	public void Rule_ShootOut_onlyTheTopGoalCounts_decidedInTheRoundOrBySuddenDeath()
	{
		GameEngine e = ShootOut();
		// Decided once the computer cannot catch up in the five kicks; the bottom goal is a save.
		Assert.Equal("FFFFFFT", Kicks(e, "TaTaBaT"));
		Assert.Equal(3, e.environment.getPlayerTeam().getScore());
		Assert.Equal(new[] { ShootState.SHOT, ShootState.SHOT, ShootState.MISSED, ShootState.SHOT }, e.getPenaltyKicks(true));
		// Level after five each: a pair at a time until one differs.
		e = ShootOut();
		Assert.Equal("FFFFFFFFFFFFFT", Kicks(e, "TATATATATATABA"));
	}

	[Fact]
	public void Rule_NearestPlayer_goalAreasBelongToTheKeepersFieldPlayersNotFouled()
	{
		GameEngine e = Match();
		Environment env = e.environment;
		Team a = env.getPlayerTeam(), b = env.getOpponentTeam();
		Transform[] top = env.getTopBramka().goalKeeperField, bottom = env.getBramka(a).goalKeeperField;
		Player p0 = a.getPlayers()[0], p1 = a.getPlayers()[1], k = a.getGoalKeeper();
		Vector3 area = new Vector3(1, 0, -10);
		p0.transform.position = area;
		float d;
		// In its own area only the keeper goes, even past a nearer field player.
		Assert.Same(k, a.getNearestPlayer(area, out d, top, bottom));
		Assert.Equal(Vector3.Distance(area, k.transform.position), d);
		Assert.Null(a.getNearestPlayer(area, out d, top, bottom, false));
		Assert.Equal(float.PositiveInfinity, d);
		Assert.Null(b.getNearestPlayer(area, out d, top, bottom));
		// A keeper who has just dived cannot go.
		k.performParada(k.transform.position + Vector3.right);
		Assert.Null(a.getNearestPlayer(area, out d, top, bottom));
		// On the field: the nearest field player that is not down.
		p0.transform.position = new Vector3(2, 0, 0);
		p1.transform.position = new Vector3(2.5f, 0, 0);
		Vector3 spot = new Vector3(1.8f, 0, 0);
		Assert.Same(p0, a.getNearestPlayer(spot, out d, top, bottom));
		p0.setFouled(p1);
		Assert.Same(p1, a.getNearestPlayer(spot, out d, top, bottom));
	}

	[Fact]
	public void Rule_Outs_goalLineGivesGoalKickOrCornerByLastToucher_sideLineTheOtherSide()
	{
		GameEngine e = KickedOff();
		Environment env = e.environment;
		Team a = env.getPlayerTeam(), b = env.getOpponentTeam();
		// Out by (type, last toucher, ball x): the new taker, or null for a goal kick.
		Func<OutType, Team, float, Player> outBy = (type, t, x) => {
			var before = a.getAllPlayers().Concat(b.getAllPlayers()).Where(p => !p.isThrowingOut()).ToList();
			e.ball.transform.position = new Vector3(x, 0, type == OutType.TOP ? 11.5f : type == OutType.BOTTOM ? -11.5f : 3);
			e.ball.setLastTouchPlayer(t.getPlayers()[5]);
			env.handleOut(type, e.ball);
			return before.SingleOrDefault(p => p.isThrowingOut());
		};
		// The computer put it over the user's goal line: the user's keeper restarts.
		Assert.Null(outBy(OutType.BOTTOM, b, 3));
		Assert.Equal("BALL LOST", e.getLastMessage());
		Assert.Equal(GameState.BALL_OUT, e.getState());
		Assert.True(Run(() => e.getState() == GameState.PLAYING, 2), "no restart");
		Assert.Same(a.getGoalKeeper(), env.getPlayerWithBall());
		Assert.Null(outBy(OutType.TOP, a, 3));
		Assert.Equal("BALL LOST", e.getLastMessage());
		// Over one's own goal line: a corner for the other side.
		Player t1 = outBy(OutType.TOP, b, 3), t2 = outBy(OutType.BOTTOM, a, -3);
		Assert.Equal("CORNER!", e.getLastMessage());
		Assert.True(t1.getTeam() == a && t1.isMakingCorner() && t2.getTeam() == b && t2.isMakingCorner());
		// Over a side line: a throw-in for the other side.
		Player t3 = outBy(OutType.LEFT, b, -5);
		Assert.Equal("OUT!", e.getLastMessage());
		Assert.True(t3.getTeam() == a && !t3.isMakingCorner());
	}
}
