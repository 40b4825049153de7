/// <summary>
/// The ships of a garrison of the empire have changed; a discreet change is not told to the player.
/// </summary>
public class EventGarrisonCompositionChanged : GameEvent {
	public EventGarrisonCompositionChanged(Empire empire, bool discreet) : base(empire) {
		this.Discreet = discreet;
	}

	public bool Discreet { get; private set; }
}
