/// <summary>
/// The controllers through which an empire's orders are posted: its player's, on the client, and
/// the server's own.
/// </summary>
public class EmpirePlayerControllers {
	public EmpirePlayerControllers(PlayerController client, PlayerController server) {
		this.Client = client;
		this.Server = server;
	}

	public PlayerController Client { get; private set; }

	public PlayerController Server { get; private set; }
}
