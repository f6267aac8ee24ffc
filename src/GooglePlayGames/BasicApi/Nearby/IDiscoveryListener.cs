/*
 * Discovery callbacks: a found endpoint arrives with its full details, while a lost one arrives
 * only as an id.
 */
namespace GooglePlayGames.BasicApi.Nearby {
	public interface IDiscoveryListener {
		void OnEndpointFound(EndpointDetails discoveredEndpoint);
		void OnEndpointLost(string lostEndpointId);
	}
}
