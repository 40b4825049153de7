using System;

/// <summary>
/// The game client's turn: its number, whether the player may end it, ending it, and the client's
/// changes of state.
/// </summary>
public interface IEndTurnService {
	event EventHandler<GameClientStateChangeEventArgs> GameClientStateChange;

	int Turn { get; }

	bool CanEndTurn();

	bool TryToEndTurn();
}
