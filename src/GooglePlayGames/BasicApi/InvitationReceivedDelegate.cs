/*
 * Handler signature for an incoming invitation, with a flag saying whether it should be
 * auto-accepted.
 */
namespace GooglePlayGames.BasicApi {
	public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
