/// <summary>
/// How a contender takes part in an encounter: it fights, or it retreats.
/// </summary>
public enum EncounterMode {
	Normal,
	Retreat,
}
