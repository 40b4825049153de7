/// <summary>
/// The GUI's wrapper of a garrison (a fleet) as a line of a table shows it: its name, its ships'
/// count and its star system.
/// </summary>
public class GuiGarrison {
	public GuiGarrison(Fleet fleet) {
		this.Fleet = fleet;
	}

	public Fleet Fleet { get; private set; }

	public string Title {
		get { return this.Fleet.LocalizedName; }
	}

	public int ShipsCount {
		get { return this.Fleet.ShipsCount; }
	}

	public string Location {
		get { return this.Fleet.StarSystemNode.Name; }
	}
}
