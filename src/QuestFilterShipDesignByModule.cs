/// <summary>
/// A quest filter of ship designs that hold a module.
/// </summary>
public class QuestFilterShipDesignByModule {
	public string ModuleName { get; set; }

	public bool Check(ShipDesign shipDesign) {
		return shipDesign.ModuleNames.Contains(this.ModuleName);
	}
}
