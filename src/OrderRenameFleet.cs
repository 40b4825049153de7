using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire gives one of its fleets a new name; its department of defense renames it.
/// </summary>
public class OrderRenameFleet : Order {
	public OrderRenameFleet(int empireIndex, Fleet fleet, string newName) {
		this.EmpireIndex = empireIndex;
		this.Fleet = fleet;
		this.NewName = newName;
	}

	public Fleet Fleet { get; private set; }

	public string NewName { get; private set; }
}
