using System;

/// <summary>
/// A colonized star system has changed state.
/// </summary>
public class StarSystemStateChangedEventArgs : EventArgs {
	public StarSystemStateChangedEventArgs(StarSystemState previousState, StarSystemState state) {
		this.PreviousState = previousState;
		this.State = state;
	}

	public StarSystemState PreviousState { get; private set; }

	public StarSystemState State { get; private set; }
}
