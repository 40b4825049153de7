using Amplitude;

/// <summary>
/// A planet of a star system.
/// </summary>
public class Planet {
	public Planet(StaticString name) {
		this.Name = name;
	}

	public StaticString Name { get; private set; }
}
