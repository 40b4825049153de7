using Amplitude;

/// <summary>
/// A planet improvement that is an action on the planet, in its own category.
/// </summary>
public class PlanetActionImprovementDefinition : PlanetImprovementDefinition {
	public static new readonly StaticString ReadOnlyCategory = "PlanetActionImprovement";
}
