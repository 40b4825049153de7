using System.Collections.Generic;

/// <summary>
/// A section of a ship, with its slots and the modules that it holds.
/// </summary>
public class ShipSection {
	public ShipSection() {
		this.Modules = new List<Module>();
		this.Slots = new List<Slot>();
	}

	public List<Module> Modules { get; private set; }

	public List<Slot> Slots { get; private set; }
}
