/// <summary>
/// The base of the game's events: something that happened to an empire.
/// </summary>
public abstract class GameEvent : Amplitude.Unity.Event.Event {
	protected GameEvent(Empire empire) {
		this.Empire = empire;
	}

	public Empire Empire { get; private set; }
}
