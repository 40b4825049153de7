using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire applies its fleets' movements; its department of transportation moves them.
/// </summary>
public class OrderMoveIdleFleets : Order {
	public OrderMoveIdleFleets(int empireIndex) {
		this.EmpireIndex = empireIndex;
	}
}
