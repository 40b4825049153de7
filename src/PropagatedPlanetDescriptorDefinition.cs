/// <summary>
/// A descriptor that a colonized planet also puts on its planet.
/// </summary>
public class PropagatedPlanetDescriptorDefinition : PropagatedSimulationElementDefinition {
}
