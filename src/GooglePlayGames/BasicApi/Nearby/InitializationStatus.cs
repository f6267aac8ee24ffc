/*
 * Initialization outcomes with Success as zero, followed by version-update-required and internal
 * error.
 */
namespace GooglePlayGames.BasicApi.Nearby {
	public enum InitializationStatus : int {
		Success = 0,
		VersionUpdateRequired = 1,
		InternalError = 2,
	}
}
