/// <summary>
/// The client's state as the game is released.
/// </summary>
public class GameClientState_Release : GameState<GameClientState_Release> {
}
