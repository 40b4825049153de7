// Stand-in for the framework's EventRaisedEventArgs: the event that the event service raised.
using System;

namespace Amplitude.Unity.Event {
	public class EventRaisedEventArgs : EventArgs {
		public EventRaisedEventArgs(Event raisedEvent) {
			this.RaisedEvent = raisedEvent;
		}

		public Event RaisedEvent { get; private set; }
	}
}
