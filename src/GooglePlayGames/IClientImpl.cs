/*
 * Internal platform hooks that build a platform configuration, create a token client for a player
 * id with a reset flag, and fetch player stats asynchronously.
 */
namespace GooglePlayGames {
	internal interface IClientImpl {
		GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();
		TokenClient CreateTokenClient(string playerId, bool reset);
		/// <summary>
		/// Takes the API client as an IntPtr handle and delivers a status code together with the
		/// stats through the callback.
		/// </summary>
		void GetPlayerStats(System.IntPtr apiClientPtr, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
	}
}
