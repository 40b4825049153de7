// Stand-in for the framework's event manager: Notify raises EventRaised with the event, to every
// listener, at once.
using System;
using System.Collections;
using Amplitude.Unity.Framework;

namespace Amplitude.Unity.Event {
	public class EventManager : Manager, IEventService {
		public event EventHandler<EventRaisedEventArgs> EventRaised;

		public override IEnumerator BindServices() {
			yield return base.BindServices();
			Services.AddService<IEventService>(this);
		}

		public void Notify(Event raisedEvent) {
			if (this.EventRaised != null) {
				this.EventRaised(this, new EventRaisedEventArgs(raisedEvent));
			}
		}

		protected override void Releasing() {
			Services.RemoveService<IEventService>();
			base.Releasing();
		}
	}
}
