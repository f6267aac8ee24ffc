/*
 * Score windows numbered from 1: daily, weekly and all time.
 */
namespace GooglePlayGames.BasicApi {
	public enum LeaderboardTimeSpan : int {
		Daily = 1,
		Weekly = 2,
		AllTime = 3,
	}
}
