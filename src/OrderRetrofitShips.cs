using System.Collections.Generic;
using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire refits ships whose modules are no longer those of their designs. The designs of this
/// game do not change, so the GUI never posts it.
/// </summary>
public class OrderRetrofitShips : Order {
	public OrderRetrofitShips(int empireIndex, List<Ship> ships) {
		this.EmpireIndex = empireIndex;
	}
}
