// The start: builds the scene, goes through the menus to a match and plays it frame by frame at
// 1/30 s with the user's hand, printing what the engine shows (its state, messages and the score).
// Usage: dotnet run --project example [friendly|arcade|cup] [--prefs PATH] [--seed N]
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 30f;
	// A guard: 15 minutes of game time.
	const int MaxFrames = 30 * 60 * 15;

	public static int Main(string[] args)
	{
		string mode = "friendly", prefs = null;
		int seed = 7;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--prefs" && i + 1 < args.Length) {
				prefs = args[++i];
			} else if (args[i] == "--seed" && i + 1 < args.Length) {
				seed = int.Parse(args[++i]);
			} else {
				mode = args[i];
			}
		}
		if (prefs == null) {
			prefs = Path.Combine(Path.GetTempPath(), "soccer-" + Guid.NewGuid().ToString("N"), "prefs.json");
		}
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));
		GameEngine engine = MatchScene.Build(prefs, seed);
		UserPlayer user = new UserPlayer(engine, seed);
		// The first frame wakes and starts the scene: the main menu shows.
		EngineHost.Step(FrameTime);
		switch (mode) {
		case "friendly":
		case "arcade":
		case "cup":
			MenuTaps.playMode(engine, mode);
			break;
		default:
			Console.Error.WriteLine("unknown mode: " + mode);
			return 2;
		}
		bool ended = watchMatch(engine, user);
		// The screen the mode shows after the match.
		MenuTaps.show(engine.guiController);
		return ended ? 0 : 1;
	}

	/// <summary>
	/// Steps until the engine is back in the menus after the match, printing the changes it shows:
	/// the kick-off, its messages (goals, outs, corners, the end) and the score.
	/// </summary>
	static bool watchMatch(GameEngine engine, UserPlayer user)
	{
		Environment env = engine.environment;
		Team a = env.getPlayerTeam(), b = env.getOpponentTeam();
		Console.WriteLine(a.teamName + " (you, bottom) vs " + b.teamName);
		GameState state = engine.getState();
		string message = null;
		bool playing = false;
		int score = 0, kicks = 0;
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
			// A message repeats (another "OUT!") when play stops again.
			if (msg != message || (playing && !env.isPlaying() && st != GameState.PENALTIES)) {
				print(msg);
			}
			if (engine.getPenaltyKicks(true) != null && engine.getPenaltyKicks(true).Count + engine.getPenaltyKicks(false).Count != kicks) {
				kicks++;
				print("penalties " + string.Join(" ", engine.getPenaltyKicks(true)) + " | " + string.Join(" ", engine.getPenaltyKicks(false)));
			}
			if (st == GameState.MAIN_MENU) {
				print("final: " + a.teamName + " " + a.getScore() + " : " + b.getScore() + " " + b.teamName + (kicks > 0 ? " (shoot-out goals included)" : ""));
				return true;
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
