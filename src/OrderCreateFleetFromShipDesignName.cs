using System.Collections.Generic;
using Amplitude;
using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire has a new fleet at a node, with as many ships of each design, by the design's name, as
/// the order gives; its department of defense creates it.
/// </summary>
public class OrderCreateFleetFromShipDesignName : Order {
	public OrderCreateFleetFromShipDesignName(int empireIndex, NodePosition nodePosition, Dictionary<StaticString, int> shipDesignCounts) {
		this.EmpireIndex = empireIndex;
		this.NodePosition = nodePosition;
		this.ShipDesignCounts = shipDesignCounts;
	}

	public NodePosition NodePosition { get; private set; }

	public Dictionary<StaticString, int> ShipDesignCounts { get; private set; }
}
