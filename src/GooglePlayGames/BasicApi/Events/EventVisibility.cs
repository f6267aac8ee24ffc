/*
 * Event visibility is either Hidden (1) or Revealed (2); zero names neither member.
 */
namespace GooglePlayGames.BasicApi.Events {
	public enum EventVisibility : int {
		Hidden = 1,
		Revealed = 2,
	}
}
