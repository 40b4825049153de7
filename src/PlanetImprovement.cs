using Amplitude.Unity.Simulation;

/// <summary>
/// An improvement built on a colonized planet: a child of the planet in the simulation.
/// </summary>
public class PlanetImprovement : SimulationObjectWrapper, IGameEntity {
	public PlanetImprovement(GameEntityGUID guid, PlanetImprovementDefinition planetImprovementDefinition) : base("PlanetImprovement#" + guid) {
		this.GUID = guid;
		this.PlanetImprovementDefinition = planetImprovementDefinition;
	}

	protected PlanetImprovement() {
	}

	public GameEntityGUID GUID { get; private set; }

	public PlanetImprovementDefinition PlanetImprovementDefinition { get; private set; }

	public ColonizedPlanet Context { get; set; }
}
