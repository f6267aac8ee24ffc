/// <summary>
/// The game's single link to the Google Play leaderboards.
/// </summary>
public static class LeaderboardsAccessor {
	public static void submitScore(string leaderboardId, long score) {
		PlayGamesLeaderboards.ReportScore(leaderboardId, score);
	}
}
