// Stand-in for the framework's TicketRaisedEventArgs: the order of a raised ticket and its result.
using System;
using Amplitude.Unity.Game.Orders;

namespace Amplitude.Unity.Game {
	public class TicketRaisedEventArgs : EventArgs {
		public TicketRaisedEventArgs(Ticket ticket) {
			this.Ticket = ticket;
		}

		public Ticket Ticket { get; private set; }

		public Order Order {
			get { return this.Ticket.Order; }
		}

		public PostOrderResponse Result {
			get { return this.Ticket.PostOrderResponse; }
		}
	}
}
