/// <summary>
/// A quest filter of star systems by their distance from the node that a quest variable names:
/// within a range.
/// </summary>
public class QuestFilterSystemByDistance {
	public QuestFilterSystemByDistance() {
		this.MaximumDistance = float.MaxValue;
	}

	public string OriginVarName { get; set; }

	public float MinimumDistance { get; set; }

	public float MaximumDistance { get; set; }

	public bool Check(StarSystemNode system, StarSystemNode origin, IPositioningService positioningService) {
		float distance = positioningService.GetDistance(origin, system);
		return distance >= this.MinimumDistance && distance <= this.MaximumDistance;
	}
}
