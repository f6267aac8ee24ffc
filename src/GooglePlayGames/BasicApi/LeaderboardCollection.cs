/*
 * Selects the public or the social leaderboard collection, numbered 1 and 2.
 */
namespace GooglePlayGames.BasicApi {
	public enum LeaderboardCollection : int {
		Public = 1,
		Social = 2,
	}
}
