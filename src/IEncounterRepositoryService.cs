using System;

/// <summary>
/// The game's encounters, by id, and their comings and goings.
/// </summary>
public interface IEncounterRepositoryService {
	event EventHandler<EncounterRepositoryChangeEventArgs> EncounterRepositoryChange;

	bool TryGetValue(GameEntityGUID guid, out Encounter encounter);
}
