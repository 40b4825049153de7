using Amplitude;
using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire binds a module, by its name, to a slot of one of its ship designs, or empties the slot
/// (no module); its department of defense edits the design.
/// </summary>
public class OrderEditShipDesign : Order {
	public OrderEditShipDesign(int empireIndex, ShipDesign shipDesign, int slotIndex, StaticString moduleName) {
		this.EmpireIndex = empireIndex;
		this.ShipDesign = shipDesign;
		this.SlotIndex = slotIndex;
		this.ModuleName = moduleName;
	}

	public ShipDesign ShipDesign { get; private set; }

	public int SlotIndex { get; private set; }

	public StaticString ModuleName { get; private set; }
}
