using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A quest sorter of star systems, the nearest to the node that a quest variable names first.
/// </summary>
public class QuestSorterSystemByDistance {
	public string OriginVarName { get; set; }

	public IEnumerable<StarSystemNode> Check(IEnumerable<StarSystemNode> systems, GameNode origin, IPositioningService positioningService) {
		return systems.OrderBy(system => positioningService.GetDistance(origin, system));
	}
}
