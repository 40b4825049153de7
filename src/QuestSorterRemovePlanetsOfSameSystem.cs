using System.Collections.Generic;
using System.Linq;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;

/// <summary>
/// A quest sorter of planets that keeps the first planet of each star system.
/// </summary>
public class QuestSorterRemovePlanetsOfSameSystem {
	public IEnumerable<Planet> Sort(IEnumerable<Planet> planets) {
		Galaxy galaxy = ((Game)Services.GetService<IGameService>().Game).Galaxy;
		return planets.GroupBy(planet => galaxy.Constellations.SelectMany(constellation => constellation.StarSystems).First(system => system.Planets.Contains(planet))).Select(group => group.First());
	}
}
