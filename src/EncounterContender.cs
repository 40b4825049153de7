/// <summary>
/// A fleet that takes part in an encounter, with its empire as it is and as it shows itself, and
/// whether it fights or retreats.
/// </summary>
public class EncounterContender {
	public EncounterContender(Fleet fleet) {
		this.Fleet = fleet;
	}

	public Fleet Fleet { get; private set; }

	public Empire Empire {
		get { return this.Fleet.Empire; }
	}

	public Empire DisplayedEmpire {
		get { return this.Fleet.DisplayedEmpire; }
	}

	public EncounterMode EncounterMode { get; set; }
}
