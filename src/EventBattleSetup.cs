/// <summary>
/// A battle of the empire's fleets is set up: its plan may be chosen until the turn ends.
/// </summary>
public class EventBattleSetup : EventEncounter {
	public EventBattleSetup(Empire empire, Encounter encounter) : base(empire, encounter) {
	}
}
