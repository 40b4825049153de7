/// <summary>
/// An encounter in which an empire takes part: the base of the battle events.
/// </summary>
public abstract class EventEncounter : GameEvent {
	protected EventEncounter(Empire empire, Encounter encounter) : base(empire) {
		this.Encounter = encounter;
	}

	public Encounter Encounter { get; private set; }
}
