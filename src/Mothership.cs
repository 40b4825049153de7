/// <summary>
/// A mothership that exploits a star system, with the fleet that garrisons it and the population
/// that it carries.
/// </summary>
public class Mothership {
	public Fleet Garrison { get; set; }

	public int PopulationCount { get; set; }
}
