/// <summary>
/// An empire's star system is blockaded by the guard of another empire on its node; the event is
/// for the system's empire.
/// </summary>
public class EventSystemBlockaded : GameEvent {
	public EventSystemBlockaded(Empire empire, Empire blockadingEmpire, ColonizedStarSystem colonizedStarSystem) : base(empire) {
		this.BlockadingEmpire = blockadingEmpire;
		this.ColonizedStarSystem = colonizedStarSystem;
	}

	public Empire BlockadingEmpire { get; private set; }

	public ColonizedStarSystem ColonizedStarSystem { get; private set; }
}
