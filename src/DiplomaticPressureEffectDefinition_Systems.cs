using System.Collections.Generic;
using System.Linq;
using Amplitude.Unity.Framework;

/// <summary>
/// A diplomatic pressure effect on star systems: those of an empire that neighbour the other
/// empire's.
/// </summary>
public static class DiplomaticPressureEffectDefinition_Systems {
	public static void FillSystems(Empire empire, Empire otherEmpire, List<ColonizedStarSystem> systems) {
		IColonizedStarSystemRepositoryService repository = Services.GetService<IColonizedStarSystemRepositoryService>();
		systems.AddRange(repository.GetValues().Where(system => system.Empire == empire && repository.GetNeighboursAndCloseSystems(system.Node).Any(neighbour => neighbour.Empire == otherEmpire)));
	}
}
