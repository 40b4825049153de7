/// <summary>
/// Whether a thing of a battle still fights, at a moment of the battle.
/// </summary>
public enum EncounterEntityStatus {
	Alive,
	Destroyed,
}
