/*
 * Chooses whether a read may use the cache or must go to the network; cache-or-network is zero and
 * therefore the default.
 */
namespace GooglePlayGames.BasicApi {
	public enum DataSource : int {
		ReadCacheOrNetwork = 0,
		ReadNetworkOnly = 1,
	}
}
