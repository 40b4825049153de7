using Amplitude;

/// <summary>
/// A group of star systems of the galaxy.
/// </summary>
public class Constellation {
	public Constellation(StaticString name, StarSystemNode[] starSystems) {
		this.Name = name;
		this.StarSystems = starSystems;
		foreach (StarSystemNode starSystem in starSystems) {
			starSystem.Constellation = this;
		}
	}

	public StaticString Name { get; private set; }

	public StarSystemNode[] StarSystems { get; private set; }

	/// <summary>A star system counts for the constellation's ownership when it has planets to colonize.</summary>
	public bool MustBeColonizedForConstellationOwnership(StarSystemNode starSystem) {
		return starSystem.Planets.Count > 0;
	}
}
