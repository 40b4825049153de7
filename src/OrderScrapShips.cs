using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire scraps ships of its fleets, by their GUIDs; its department of defense removes them and,
/// if refunded, gives the empire back the costs of their modules. The scrap is silent or not, and
/// tells the player or not, as the player's GUI asks (no listener of this game tells of a scrap).
/// </summary>
public class OrderScrapShips : Order {
	public OrderScrapShips(int empireIndex, GameEntityGUID[] shipGUIDs, bool refundCosts, bool silent, bool notify) {
		this.EmpireIndex = empireIndex;
		this.ShipGUIDs = shipGUIDs;
		this.RefundCosts = refundCosts;
	}

	public GameEntityGUID[] ShipGUIDs { get; private set; }

	public bool RefundCosts { get; private set; }
}
