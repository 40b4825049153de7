using System;

/// <summary>
/// Says which state an encounter has come to.
/// </summary>
public class EncounterStateChangedEventArgs : EventArgs {
	public EncounterStateChangedEventArgs(EncounterState encounterState) {
		this.EncounterState = encounterState;
	}

	public EncounterState EncounterState { get; private set; }
}
