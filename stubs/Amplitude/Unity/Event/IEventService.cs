// Stand-in for the framework's IEventService: the event bus.
using System;

namespace Amplitude.Unity.Event {
	public interface IEventService {
		event EventHandler<EventRaisedEventArgs> EventRaised;

		void Notify(Event raisedEvent);
	}
}
