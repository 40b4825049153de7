// Stand-in for the framework's Ticket: the receipt of a posted order, raised when the game server
// has executed it.
using System;
using Amplitude.Unity.Game.Orders;

namespace Amplitude.Unity.Game {
	public class Ticket {
		public Ticket(Order order) {
			this.Order = order;
		}

		public event EventHandler<TicketRaisedEventArgs> Raised;

		public Order Order { get; private set; }

		public bool IsRaised { get; private set; }

		public PostOrderResponse PostOrderResponse { get; private set; }

		public void Raise(PostOrderResponse response) {
			this.PostOrderResponse = response;
			this.IsRaised = true;
			if (this.Raised != null) {
				this.Raised(this, new TicketRaisedEventArgs(this));
			}
		}
	}
}
