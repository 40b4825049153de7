/// <summary>
/// The server's state in which a turn begins: the orders of the turn come in.
/// </summary>
public class GameServerState_Turn_Main : GameState<GameServerState_Turn_Main> {
}
