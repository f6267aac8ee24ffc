/*
 * Internal token access: the email and access token can be read synchronously, while the email and
 * ID token can also come through callbacks, plus a rationale setter.
 */
namespace GooglePlayGames {
	internal interface TokenClient {
		string GetEmail();
		/// <summary>
		/// Asynchronous overload of GetEmail that pairs a status code with the email.
		/// </summary>
		void GetEmail(System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, string> callback);
		string GetAccessToken();
		void GetIdToken(string serverClientId, System.Action<string> idTokenCallback);
		void SetRationale(string rationale);
	}
}
