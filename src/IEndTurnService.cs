using System;

/// <summary>
/// The game client's turn: its number, whether the player may end it, ending it, the client's
/// changes of state, and the countdowns of the turn's end.
/// </summary>
public interface IEndTurnService {
	event EventHandler<GameClientStateChangeEventArgs> GameClientStateChange;

	event EventHandler<EndTurnTimeChangedEventArgs> EndTurnTimeChanged;

	int Turn { get; }

	bool CanEndTurn();

	bool TryToEndTurn();
}
