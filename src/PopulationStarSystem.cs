using System.Collections.Generic;
using Amplitude;

/// <summary>
/// The population of one affinity of a star system: its count is that of the system's planets. It
/// holds the aspirations that its empire's population of the same affinity has.
/// </summary>
public class PopulationStarSystem : Population {
	public static readonly StaticString SimulationClass = "ClassPopulationStarSystem";

	public PopulationStarSystem(ColonizedStarSystem colonizedStarSystem, PopulationDefinition populationDefinition, bool doBind = true) : base("PopulationStarSystem#" + colonizedStarSystem.GUID + "#" + populationDefinition.Name, populationDefinition) {
		this.ColonizedStarSystem = colonizedStarSystem;
		if (doBind) {
			this.Bind(colonizedStarSystem, true);
		}
	}

	protected PopulationStarSystem() {
	}

	public ColonizedStarSystem ColonizedStarSystem { get; private set; }

	public override int Count {
		get {
			int count = 0;
			foreach (ColonizedPlanet colonizedPlanet in this.ColonizedStarSystem.PlanetsColonized) {
				count += colonizedPlanet.GetPopulationCountByAffinity(this.Affinity);
			}
			return count;
		}
	}

	public override StaticString DefaultSimulationClass {
		get { return PopulationStarSystem.SimulationClass; }
	}

	protected override IList<PopulationAspirationDefinition> GetAppliedAspirations() {
		Population populationEmpire = this.ColonizedStarSystem.Empire.GetAgency<DepartmentOfTheInterior>().GetPopulationByAffinity(this.Affinity);
		return populationEmpire != null ? populationEmpire.ActiveAspirations : base.GetAppliedAspirations();
	}
}
