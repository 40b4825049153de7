using System;

/// <summary>
/// Where a node lies in the galaxy's graph: its index among the galaxy's nodes.
/// </summary>
public struct NodePosition : IEquatable<NodePosition> {
	public NodePosition(int nodeIndex) {
		this.NodeIndex = nodeIndex;
	}

	public int NodeIndex { get; private set; }

	public static bool operator ==(NodePosition left, NodePosition right) {
		return left.NodeIndex == right.NodeIndex;
	}

	public static bool operator !=(NodePosition left, NodePosition right) {
		return left.NodeIndex != right.NodeIndex;
	}

	public bool Equals(NodePosition other) {
		return this.NodeIndex == other.NodeIndex;
	}

	public override bool Equals(object other) {
		return other is NodePosition && this.Equals((NodePosition)other);
	}

	public override int GetHashCode() {
		return this.NodeIndex;
	}
}
