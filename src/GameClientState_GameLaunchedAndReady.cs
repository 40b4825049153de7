/// <summary>
/// The client's state once the game has launched and is ready, before its first turn begins.
/// </summary>
public class GameClientState_GameLaunchedAndReady : GameState<GameClientState_GameLaunchedAndReady> {
}
