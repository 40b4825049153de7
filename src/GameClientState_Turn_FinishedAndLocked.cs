/// <summary>
/// The client's state once the turn that the player ended is wrapped up: the player's actions are
/// locked while the server ends the turn.
/// </summary>
public class GameClientState_Turn_FinishedAndLocked : GameState<GameClientState_Turn_FinishedAndLocked> {
}
