using Amplitude;

/// <summary>
/// An empire's population of an affinity has reached a threshold of its collection bonuses.
/// </summary>
public class EventPopulationCollectionThresholdReached : GameEvent {
	public EventPopulationCollectionThresholdReached(Empire empire, StaticString affinity) : base(empire) {
		this.Affinity = affinity;
	}

	public StaticString Affinity { get; private set; }
}
