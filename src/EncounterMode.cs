/// <summary>
/// How a contender takes part in an encounter: it fights, or it retreats, or it fights as its
/// player directs it.
/// </summary>
public enum EncounterMode {
	Normal,
	Retreat,
	Manual,
}
