/// <summary>
/// An agency or ancillary that takes part in a state of the game's turn: the state calls it when it
/// runs, and it may register there the named steps that the state then runs.
/// </summary>
public interface IGameStateUpdatable<TGameState> where TGameState : GameState {
	void UpdateGameState(TGameState gameState);
}
