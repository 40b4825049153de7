/// <summary>
/// A property that a colonized planet copies to its planet.
/// </summary>
public class PropagatedPlanetPropertyDefinition : PropagatedSimulationElementDefinition {
}
