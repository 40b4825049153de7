/// <summary>
/// The client's state in which the turn that the player ended is locked, awaiting the other
/// players; a game of a single player does not wait in it.
/// </summary>
public class GameClientState_Turn_FinishedAndLocked : GameState<GameClientState_Turn_FinishedAndLocked> {
}
