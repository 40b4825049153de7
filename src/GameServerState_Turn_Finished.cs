/// <summary>
/// The server's state in which the turn that the players ended is wrapped up.
/// </summary>
public class GameServerState_Turn_Finished : GameState<GameServerState_Turn_Finished> {
}
