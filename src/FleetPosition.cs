/// <summary>
/// Where a fleet is: in orbit, docked at a node, or in space between two nodes.
/// </summary>
public struct FleetPosition {
	public FleetPosition(bool isInOrbit) {
		this.IsInOrbit = isInOrbit;
	}

	public bool IsInOrbit { get; private set; }
}
