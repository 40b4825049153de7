using System.Collections.Generic;
using Amplitude;

/// <summary>
/// A design of ship that an empire can build.
/// </summary>
public class ShipDesign : IConstructible {
	public ShipDesign(StaticString name) {
		this.Name = name;
		this.ModuleNames = new List<StaticString>();
	}

	public StaticString Name { get; private set; }

	public List<StaticString> ModuleNames { get; private set; }

	public HullDefinition Hull { get; set; }
}
