/// <summary>
/// A window that shows the plan that the player chose for a group of an encounter.
/// </summary>
public interface ISelectedEncounterPlayProvider {
	GameEntityGUID PlayerEncounterEntityGUID { get; }

	EncounterPlayDefinition SelectedPlayerPlayDefinition { get; }
}
