using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire sends one of its fleets to a star system; its department of defense docks it there.
/// </summary>
public class OrderMoveFleet : Order {
	public OrderMoveFleet(int empireIndex, Fleet fleet, StarSystemNode starSystem) {
		this.EmpireIndex = empireIndex;
		this.Fleet = fleet;
		this.StarSystem = starSystem;
	}

	public Fleet Fleet { get; private set; }

	public StarSystemNode StarSystem { get; private set; }
}
