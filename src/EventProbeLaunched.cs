/// <summary>
/// An empire's fleet launched a probe.
/// </summary>
public class EventProbeLaunched : GameEvent {
	public EventProbeLaunched(Empire empire, Fleet fleet, Probe probe) : base(empire) {
		this.Fleet = fleet;
		this.Probe = probe;
	}

	public Fleet Fleet { get; private set; }

	public Probe Probe { get; private set; }
}
