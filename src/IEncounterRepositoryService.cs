using System;
using System.Collections.Generic;

/// <summary>
/// The game's encounters, by id, and their comings and goings.
/// </summary>
public interface IEncounterRepositoryService {
	event EventHandler<EncounterRepositoryChangeEventArgs> EncounterRepositoryChange;

	IEnumerable<Encounter> Encounters { get; }

	bool TryGetValue(GameEntityGUID guid, out Encounter encounter);
}
