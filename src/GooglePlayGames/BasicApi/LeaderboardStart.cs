/*
 * Chooses whether scores start from the top or are centred on the player, numbered 1 and 2.
 */
namespace GooglePlayGames.BasicApi {
	public enum LeaderboardStart : int {
		TopScores = 1,
		PlayerCentered = 2,
	}
}
