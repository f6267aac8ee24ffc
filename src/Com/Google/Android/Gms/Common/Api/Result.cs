/*
 * Declares a result contract whose single requirement is exposing a Status through getStatus.
 */
namespace Com.Google.Android.Gms.Common.Api {
	public interface Result {
		Status getStatus();
	}
}
