using System.Collections.Generic;

/// <summary>
/// A section of a ship, with the modules that it holds.
/// </summary>
public class ShipSection {
	public ShipSection() {
		this.Modules = new List<Module>();
	}

	public List<Module> Modules { get; private set; }
}
