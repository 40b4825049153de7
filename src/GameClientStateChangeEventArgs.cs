using System;

/// <summary>
/// The game client has entered a state, of the type given.
/// </summary>
public class GameClientStateChangeEventArgs : EventArgs {
	public GameClientStateChangeEventArgs(Type gameClientStateType) {
		this.GameClientStateType = gameClientStateType;
	}

	public Type GameClientStateType { get; private set; }
}
