/// <summary>
/// The client's state in which a turn begins, before the server begins it.
/// </summary>
public class GameClientState_Turn_Begin : GameState<GameClientState_Turn_Begin> {
}
