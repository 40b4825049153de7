using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// An improvement that a colonized planet can build, in the category of planet improvements.
/// </summary>
public class PlanetImprovementDefinition : DatatableElement {
	public static readonly StaticString ReadOnlyCategory = "PlanetImprovement";
}
