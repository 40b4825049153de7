/// <summary>
/// An empire has lost an outpost; the event tells the empire that it is for, and the one that held
/// the outpost.
/// </summary>
public class EventOutpostLost : GameEvent {
	public EventOutpostLost(Empire empire, Empire outpostOwner, ColonizedStarSystem colonizedStarSystem) : base(empire) {
		this.OutpostOwner = outpostOwner;
		this.ColonizedStarSystem = colonizedStarSystem;
	}

	public Empire OutpostOwner { get; private set; }

	public ColonizedStarSystem ColonizedStarSystem { get; private set; }
}
