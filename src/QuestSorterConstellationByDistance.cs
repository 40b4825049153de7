using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A quest sorter of constellations, the nearest to the constellation that a quest variable names
/// first; two constellations are as far apart as their nearest star systems.
/// </summary>
public class QuestSorterConstellationByDistance {
	public string OriginVarName { get; set; }

	public IEnumerable<Constellation> Check(IEnumerable<Constellation> constellations, Constellation origin) {
		return constellations.OrderBy(constellation => constellation.StarSystems.Min(system => origin.StarSystems.Min(originSystem => Vector3.Distance(system.GalaxyPosition, originSystem.GalaxyPosition))));
	}
}
