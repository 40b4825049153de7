using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire disbands ships of its fleets, by their GUIDs; its department of defense removes them.
/// </summary>
public class OrderDisbandShips : Order {
	public OrderDisbandShips(int empireIndex, GameEntityGUID[] shipGUIDs) {
		this.EmpireIndex = empireIndex;
		this.ShipGUIDs = shipGUIDs;
	}

	public GameEntityGUID[] ShipGUIDs { get; private set; }
}
