/*
 * Milestone progress numbered 1 to 4, from not started through completed but unclaimed to claimed.
 */
namespace GooglePlayGames.BasicApi.Quests {
	public enum MilestoneState : int {
		NotStarted = 1,
		NotCompleted = 2,
		CompletedNotClaimed = 3,
		Claimed = 4,
	}
}
