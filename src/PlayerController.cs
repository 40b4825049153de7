using System;
using Amplitude;
using Amplitude.Unity.Game;
using Amplitude.Unity.Game.Orders;

/// <summary>
/// The controller through which a player commands its empire: it posts orders to the game server,
/// whose ticket is raised once the order has been executed.
/// </summary>
public class PlayerController {
	private readonly GameServer gameServer;

	public PlayerController(Empire empire, GameServer gameServer) {
		this.Empire = empire;
		this.PlayerID = "PlayerController#" + empire.Index;
		this.gameServer = gameServer;
	}

	public StaticString PlayerID { get; private set; }

	public Empire Empire { get; set; }

	public void PostOrder(Order order) {
		Ticket ticket;
		this.PostOrder(order, out ticket, null);
	}

	public void PostOrder(Order order, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler) {
		ticket = new Ticket(order);
		if (ticketRaisedEventHandler != null) {
			ticket.Raised += ticketRaisedEventHandler;
		}
		this.gameServer.PostOrder(ticket);
	}
}
