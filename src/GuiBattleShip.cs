/// <summary>
/// The GUI's wrapper of a ship after a battle: whether it or its whole group was destroyed, and
/// whether its group retreated. The battles of this game neither capture ships nor bring them back.
/// </summary>
public class GuiBattleShip : GuiShip {
	private readonly EncounterGroup encounterGroup;

	public GuiBattleShip(EncounterShipSetup shipData, EncounterGroup encounterGroup) : base(shipData.Ship) {
		this.ShipData = shipData;
		this.encounterGroup = encounterGroup;
	}

	public IEncounterShipRequestedData ShipData { get; private set; }

	public bool IsDestroyed {
		get { return this.Health <= 0f; }
	}

	public bool GroupDestroyed {
		get { return this.encounterGroup.IsDestroyed; }
	}

	public bool GroupDeactivated {
		get { return this.encounterGroup.Leader.EncounterMode == EncounterMode.Retreat; }
	}

	public bool IsResurrected {
		get { return false; }
	}

	public bool IsCaptured {
		get { return false; }
	}
}
