using System.Collections.Generic;

/// <summary>
/// A docking slot of a star system in the galaxy's 3D view, with the fleets docked there.
/// </summary>
public class DockingSlotCursorTarget : CursorTarget {
	public List<GalaxyFleet> GalaxyFleets { get; } = new List<GalaxyFleet>();
}
