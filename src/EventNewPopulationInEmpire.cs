using Amplitude;

/// <summary>
/// An empire has a population of an affinity that it did not start with.
/// </summary>
public class EventNewPopulationInEmpire : GameEvent {
	public EventNewPopulationInEmpire(Empire empire, StaticString affinity) : base(empire) {
		this.Affinity = affinity;
	}

	public StaticString Affinity { get; private set; }
}
