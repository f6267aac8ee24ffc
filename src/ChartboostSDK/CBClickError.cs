/*
 * Enumerates click failure kinds as integers 0 to 3, from an invalid URI through an internal
 * error.
 */
namespace ChartboostSDK {
	public enum CBClickError : int {
		UriInvalid = 0,
		UriUnrecognized = 1,
		AgeGateFailure = 2,
		Internal = 3,
	}
}
