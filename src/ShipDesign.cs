using Amplitude;

/// <summary>
/// A design of ship that an empire can build.
/// </summary>
public class ShipDesign : IConstructible {
	public ShipDesign(StaticString name) {
		this.Name = name;
	}

	public StaticString Name { get; private set; }
}
