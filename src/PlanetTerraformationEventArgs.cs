/*
 * Carries the definition of a terraformation applied to a planet, set once at construction.
 */
using System;

/// <summary>
/// A planet has been terraformed.
/// </summary>
public class PlanetTerraformationEventArgs : EventArgs {
	public PlanetTerraformationEventArgs(PlanetTerraformationDefinition planetTerraformationDefinition) {
		this.PlanetTerraformationDefinition = planetTerraformationDefinition;
	}

	public PlanetTerraformationDefinition PlanetTerraformationDefinition { get; private set; }
}
