using Amplitude;

/// <summary>
/// A planet of a star system.
/// </summary>
public class Planet {
	public Planet(StaticString name, StaticString type) {
		this.Name = name;
		this.Type = type;
	}

	public StaticString Name { get; private set; }

	public StaticString Type { get; private set; }
}
