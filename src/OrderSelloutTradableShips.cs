using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire sells ships on the market, by their GUIDs; there is no market in this game, so the GUI
/// never posts it.
/// </summary>
public class OrderSelloutTradableShips : Order {
	public OrderSelloutTradableShips(int empireIndex, GameEntityGUID[] shipGUIDs) {
		this.EmpireIndex = empireIndex;
	}
}
