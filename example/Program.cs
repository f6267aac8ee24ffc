// The start: builds the scene, starts a match and runs it frame by frame at 1/30 s with the
// user's hand, printing what the engine shows (its state, messages and the score).
// Usage: dotnet run --project example [friendly] [--prefs PATH]
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 30f;
	const int MaxFrames = 30 * 60 * 15;

	public static int Main(string[] args)
	{
		string mode = "friendly", prefs = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--prefs" && i + 1 < args.Length) {
				prefs = args[++i];
			} else {
				mode = args[i];
			}
		}
		if (prefs == null) {
			prefs = Path.Combine(Path.GetTempPath(), "soccer-" + Guid.NewGuid().ToString("N"), "prefs.json");
		}
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));
		int seed = int.Parse(System.Environment.GetEnvironmentVariable("SEED") ?? "7");
		GameEngine engine = MatchScene.Build(prefs, seed);
		UserPlayer user = new UserPlayer(engine, seed);
		// The first frame wakes and starts the scene (the menus show).
		EngineHost.Step(FrameTime);
		switch (mode) {
		case "friendly":
			ContinentTeams c = engine.continents[0];
			Console.WriteLine("Friendly: " + c.teams[0].teamName + " (you) vs " + c.teams[1].teamName);
			engine.startMatch(c.teams[0], c.teams[1], GameType.FRIENDLY, 1f, 1f, System.Environment.GetEnvironmentVariable("WINNER") != null);
			break;
		default:
			Console.Error.WriteLine("unknown mode: " + mode);
			return 2;
		}
		return watchMatch(engine, user) ? 0 : 1;
	}

	/// <summary>
	/// Steps until the engine is back in the menu after the match, printing the changes it shows.
	/// </summary>
	static bool watchMatch(GameEngine engine, UserPlayer user)
	{
		Environment env = engine.environment;
		Team a = env.getPlayerTeam(), b = env.getOpponentTeam();
		GameState state = engine.getState();
		string message = null;
		bool playing = false;
		int score = 0, kicks = 0;
		var fouled = new System.Collections.Generic.HashSet<Player>(); var sliding = new System.Collections.Generic.HashSet<Player>(); bool flying = false;
		for (int frame = 0; frame < MaxFrames; frame++) {
			user.Step();
			EngineHost.Step(FrameTime);
			GameState st = engine.getState();
			string msg = engine.getLastMessage();
			if (st != state && (st == GameState.PLAYING && state == GameState.WAITING_FOR_START || st == GameState.PENALTIES)) {
				print(st == GameState.PENALTIES ? "penalty shoot-out" : "kick-off, the clock runs");
			}
			if (a.getScore() + b.getScore() != score) {
				score = a.getScore() + b.getScore();
				print("score " + a.teamName + " " + a.getScore() + " : " + b.getScore() + " " + b.teamName);
			}
			if (msg != message || (playing && !env.isPlaying() && st != GameState.PENALTIES)) {
				print(msg);
			}
			if (engine.getPenaltyKicks(true) != null && engine.getPenaltyKicks(true).Count + engine.getPenaltyKicks(false).Count != kicks) {
				kicks++;
				print("penalties " + string.Join(" ", engine.getPenaltyKicks(true)) + " | " + string.Join(" ", engine.getPenaltyKicks(false)));
			}
			if (st == GameState.MAIN_MENU && state != GameState.MAIN_MENU) {
				print("final: " + a.teamName + " " + a.getScore() + " : " + b.getScore() + " " + b.teamName);
				return true;
			}
			if (System.Environment.GetEnvironmentVariable("TRACE") != null && (frame % 15 == 0 || System.Environment.GetEnvironmentVariable("TRACE") == "all")) {
				Player h = env.getPlayerWithBall();
				print("TRACE st=" + st + " play=" + env.isPlaying() + " holder=" + (h == null ? "-" : h.getTeam().teamName + "#" + h.getTeam().getAllPlayers().IndexOf(h) + "@" + h.transform.position) + " ball=" + engine.ball.transform.position + " owned=" + engine.ball.isOwned() + " aim=" + engine.crosshair.isAiming() + " mouse=" + Input.mousePosition + (Input.GetMouseButton(0) ? "D" : "U"));
			}
			if (System.Environment.GetEnvironmentVariable("STATS") != null && a.getAllPlayers().Count > 0) {
				foreach (Team tm in new[] { a, b }) foreach (Player pp in tm.getAllPlayers()) {
					if (pp.isFouled() && !fouled.Contains(pp)) { fouled.Add(pp); print("STAT fouled " + tm.teamName); }
					if (!pp.isFouled()) fouled.Remove(pp);
					if (pp.isSliding() && !sliding.Contains(pp)) { sliding.Add(pp); print("STAT slide by " + tm.teamName); }
					if (!pp.isSliding()) sliding.Remove(pp);
				}
				bool fl = !engine.ball.isOwned() && engine.ball.isPlaying();
				if (fl && !flying) print("STAT kick " + (engine.ball.getLastTouchPlayer() == null ? "?" : engine.ball.getLastTouchPlayer().getTeam().teamName) + " to " + engine.ball.getDestination());
				flying = fl;
			}
			state = st;
			message = msg;
			playing = env.isPlaying();
		}
		print("stopped: no end after " + MaxFrames + " frames");
		return false;
	}

	static void print(string s)
	{
		Console.WriteLine(string.Format("[{0,6:F1}s] {1}", Time.time, s));
	}
}
