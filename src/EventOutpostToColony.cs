/// <summary>
/// An outpost of an empire has become a colony.
/// </summary>
public class EventOutpostToColony : GameEvent {
	public EventOutpostToColony(Empire empire, ColonizedStarSystem colonizedStarSystem) : base(empire) {
		this.ColonizedStarSystem = colonizedStarSystem;
	}

	public ColonizedStarSystem ColonizedStarSystem { get; private set; }
}
