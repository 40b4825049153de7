using System.Collections.Generic;
using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire refits ships whose modules are no longer those of their designs; its department of
/// defense gives each ship its design's modules.
/// </summary>
public class OrderRetrofitShips : Order {
	public OrderRetrofitShips(int empireIndex, List<Ship> ships) {
		this.EmpireIndex = empireIndex;
		this.Ships = ships;
	}

	public List<Ship> Ships { get; private set; }
}
