/// <summary>
/// A quest filter of star systems by the count of the curiosities on their planets that an empire
/// can see or search, of a displayed type: at least, or at most, a count.
/// </summary>
public class QuestFilterSystemByCuriosity : QuestFilterByCuriosity {
	public enum CuriosityFilteringOperation {
		None,
		CanBeSeen,
		CanBeSearched,
	}

	public enum CuriosityCountOperation {
		Min,
		Max,
	}

	public CuriosityFilteringOperation FilteringOperation { get; set; }

	public CuriosityCountOperation CountOperation { get; set; }
}
