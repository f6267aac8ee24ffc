// Stand-in for the Google Play Games leaderboards service: keeps the best score reported per leaderboard.
// Cleared when the host resets.
using System.Collections.Generic;
using UnityEngine;

public static class PlayGamesLeaderboards
{
	static readonly Dictionary<string, long> best = new Dictionary<string, long>();

	static PlayGamesLeaderboards()
	{
		EngineHost.Resetting += best.Clear;
	}

	public static void ReportScore(string leaderboardId, long score)
	{
		if (score > GetBest(leaderboardId))
			best[leaderboardId] = score;
	}

	// 0 for a leaderboard with no score yet.
	public static long GetBest(string id)
	{
		long s;
		best.TryGetValue(id, out s);
		return s;
	}
}
