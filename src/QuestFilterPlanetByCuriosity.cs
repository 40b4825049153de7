/// <summary>
/// A quest filter of planets by the count of their curiosities that an empire can see or search, of
/// a displayed type: at least, or at most, a count.
/// </summary>
public class QuestFilterPlanetByCuriosity : QuestFilterByCuriosity {
	public enum PlanetCuriosityFilteringOperation {
		None,
		CanBeSeen,
		CanBeSearched,
	}

	public enum PlanetCuriosityCountOperation {
		Min,
		Max,
	}

	public PlanetCuriosityFilteringOperation FilteringOperation { get; set; }

	public PlanetCuriosityCountOperation CountOperation { get; set; }
}
