/// <summary>
/// The client's state in which the player plays the turn.
/// </summary>
public class GameClientState_Turn_Main : GameState<GameClientState_Turn_Main> {
}
