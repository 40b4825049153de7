/// <summary>
/// The state of an encounter: set up during the turn, finished once its battle is fought.
/// </summary>
public enum EncounterState {
	Setup,
	Finished,
}
