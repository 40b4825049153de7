using Amplitude.Unity.Simulation;

/// <summary>
/// An improvement built in a colony, of its definition.
/// </summary>
public class StarSystemImprovement : SimulationObjectWrapper {
	public StarSystemImprovement(StarSystemImprovementDefinition starSystemImprovementDefinition) : base(starSystemImprovementDefinition.Name) {
		this.StarSystemImprovementDefinition = starSystemImprovementDefinition;
	}

	public StarSystemImprovementDefinition StarSystemImprovementDefinition { get; private set; }

	public bool IsDestructible() {
		return this.StarSystemImprovementDefinition.Destructible;
	}
}
