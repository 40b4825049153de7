using Amplitude;

/// <summary>
/// The population of one affinity of a whole empire: its count is that of its star systems. It
/// holds the empire's active aspirations for that population.
/// </summary>
public class PopulationEmpire : Population {
	public static readonly StaticString SimulationClass = "ClassPopulationEmpire";

	private readonly Empire empire;

	public PopulationEmpire(Empire empire, PopulationDefinition populationDefinition) : base("PopulationEmpire#" + empire.Index + "#" + populationDefinition.Name, populationDefinition) {
		this.empire = empire;
		this.Bind(empire, true);
	}

	protected PopulationEmpire() {
	}

	public override int Count {
		get {
			int count = 0;
			foreach (ColonizedStarSystem colonizedStarSystem in this.empire.GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems) {
				Population population = colonizedStarSystem.GetPopulationByAffinity(this.Affinity);
				count += population != null ? population.Count : 0;
			}
			return count;
		}
	}

	public override StaticString DefaultSimulationClass {
		get { return PopulationEmpire.SimulationClass; }
	}
}
