using System.Collections.Generic;
using System.Linq;
using Amplitude.Unity.Framework;

/// <summary>
/// A quest filter of star systems by their status: held, or not, by the empires that quest
/// variables name, held in a state by an empire, colonized or not.
/// </summary>
public class QuestFilterSystemByStatus {
	public QuestFilterSystemByStatus() {
		this.StarSystemState = StarSystemState.None;
	}

	public enum ColonizationState {
		None,
		Colonized,
		Uncolonized,
	}

	public string OwnerVarName { get; set; }

	public string NonOwnerVarName { get; set; }

	public StarSystemState StarSystemState { get; set; }

	public ColonizationState SystemColonizationState { get; set; }

	public bool CheckOwnerEmpire(StarSystemNode system, Empire empire) {
		DepartmentOfTheInterior departmentOfTheInterior = empire.GetAgency<DepartmentOfTheInterior>();
		return departmentOfTheInterior != null && departmentOfTheInterior.ColonizedStarSystems.Any(colony => colony.Node == system);
	}

	public bool CheckStarSystemState(StarSystemNode system, StarSystemState state) {
		return QuestFilterSystemByStatus.GetColonies(system).Any(colony => colony.State == state);
	}

	public bool CheckColonizationState(StarSystemNode system, ColonizationState state) {
		return QuestFilterSystemByStatus.GetColonies(system).Any() == (state == ColonizationState.Colonized);
	}

	private static IEnumerable<ColonizedStarSystem> GetColonies(StarSystemNode system) {
		return Services.GetService<IColonizedStarSystemRepositoryService>().GetValues().Where(colony => colony.Node == system);
	}
}
