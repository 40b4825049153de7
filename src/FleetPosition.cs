/// <summary>
/// Where a fleet is: in orbit, docked at a node, or in space between two nodes; and the node where
/// it is, or that it reaches next.
/// </summary>
public struct FleetPosition {
	public FleetPosition(bool isInOrbit, NodePosition nextValidNodePosition) {
		this.IsInOrbit = isInOrbit;
		this.NextValidNodePosition = nextValidNodePosition;
	}

	public bool IsInOrbit { get; private set; }

	public NodePosition NextValidNodePosition { get; private set; }
}
