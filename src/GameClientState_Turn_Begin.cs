/// <summary>
/// The client's state in which the turn that the server has begun begins for the player, before
/// the turn's main state.
/// </summary>
public class GameClientState_Turn_Begin : GameState<GameClientState_Turn_Begin> {
}
