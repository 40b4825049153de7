using System;
using System.ComponentModel;

/// <summary>
/// Says which encounter was added to or removed from the encounter repository.
/// </summary>
public class EncounterRepositoryChangeEventArgs : EventArgs {
	public EncounterRepositoryChangeEventArgs(CollectionChangeAction action, Encounter encounter) {
		this.Action = action;
		this.Encounter = encounter;
	}

	public CollectionChangeAction Action { get; private set; }

	public Encounter Encounter { get; private set; }
}
