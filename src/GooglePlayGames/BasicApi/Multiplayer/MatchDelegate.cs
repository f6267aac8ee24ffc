/*
 * Handler signature that receives a turn-based match and a flag saying whether it should be
 * launched automatically.
 */
namespace GooglePlayGames.BasicApi.Multiplayer {
	public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
