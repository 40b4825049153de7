/// <summary>
/// A battle of the empire's fleets was fought.
/// </summary>
public class EventBattleReport : EventEncounter {
	public EventBattleReport(Empire empire, Encounter encounter) : base(empire, encounter) {
	}
}
