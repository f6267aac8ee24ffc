// Stand-in for the Google Play Games plug-in and its Android bindings: empty declarations of the types
// that src/GooglePlayGames and src/Com name in signatures but do not declare. Nothing uses their members.
namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes { }
	public enum ResponseStatus { }
	public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation { }
	public class TurnBasedMatch { }
}

namespace GooglePlayGames.BasicApi.Nearby
{
	public struct EndpointDetails { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public abstract class PlatformConfiguration { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
	public class GoogleApiClient { }
	public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats { }
	public class Stats_LoadPlayerStatsResultObject { }
}
