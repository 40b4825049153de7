/// <summary>
/// The client's state in which the turn that the player ended is wrapped up, step by step.
/// </summary>
public class GameClientState_Turn_Finished : GameState<GameClientState_Turn_Finished> {
}
