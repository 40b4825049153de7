using Amplitude;

/// <summary>
/// A number of population of one affinity on the move.
/// </summary>
public class TransitingPopulation {
	public TransitingPopulation(StaticString affinity, int count) {
		this.Affinity = affinity;
		this.Count = count;
	}

	public StaticString Affinity { get; private set; }

	public int Count { get; private set; }
}
