/*
 * Declares the event operations: fetching all events or a single event by id, each reported
 * through a callback that pairs a ResponseStatus with the result, and incrementing an event.
 */
namespace GooglePlayGames.BasicApi.Events {
	public interface IEventsClient {
		void FetchAllEvents(DataSource source,
                              System.Action<ResponseStatus, System.Collections.Generic.List<IEvent>>
                                  callback);
        void FetchEvent(DataSource source, string eventId,
                          System.Action<ResponseStatus, IEvent> callback);
		/// <summary>
		/// The step count is a uint, so callers cannot pass a negative increment.
		/// </summary>
		void IncrementEvent(string eventId, uint stepsToIncrement);
	}
}
