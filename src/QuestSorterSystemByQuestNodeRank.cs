using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A quest sorter of star systems by their rank as places of quests: those with the most planets
/// first.
/// </summary>
public class QuestSorterSystemByQuestNodeRank {
	public IEnumerable<StarSystemNode> Sort(IEnumerable<StarSystemNode> systems) {
		return systems.OrderByDescending(system => system.Planets.Count);
	}
}
