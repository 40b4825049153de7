/// <summary>
/// The client's state once it has lost the game server; the server runs on this machine, so it is never lost.
/// </summary>
public class GameClientState_DisconnectedFromServer : GameState<GameClientState_DisconnectedFromServer> {
}
