/*
 * Callbacks for data arriving from an endpoint, flagged as reliable or not, and for a remote
 * endpoint disconnecting.
 */
namespace GooglePlayGames.BasicApi.Nearby {
	public interface IMessageListener {
		void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);
		void OnRemoteEndpointDisconnected(string remoteEndpointId);
	}
}
