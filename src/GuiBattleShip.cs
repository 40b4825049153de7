/// <summary>
/// The GUI's wrapper of a ship after a battle: whether it or its whole group was destroyed, and
/// whether its group retreated. The battles of this game neither capture ships nor bring them back.
/// </summary>
public class GuiBattleShip : GuiShip {
	private readonly EncounterGroup encounterGroup;
	private readonly EncounterEntityStatus status;
	private readonly bool groupAlive;
	private readonly bool groupDeactivated;

	public GuiBattleShip(EncounterShipSetup shipData, EncounterGroup encounterGroup) : base(shipData.Ship) {
		this.ShipData = shipData;
		this.encounterGroup = encounterGroup;
	}

	/// <summary>
	/// The ship at a moment of its battle, as the galaxy view plays it: its status and its group's
	/// are those of that moment, not of the battle's end.
	/// </summary>
	public GuiBattleShip(EncounterShipSetup shipData, EncounterEntityStatus status, bool groupAlive, bool groupDeactivated) : base(shipData.Ship) {
		this.ShipData = shipData;
		this.status = status;
		this.groupAlive = groupAlive;
		this.groupDeactivated = groupDeactivated;
	}

	public IEncounterShipRequestedData ShipData { get; private set; }

	public bool IsDestroyed {
		get { return this.encounterGroup != null ? this.Health <= 0f : this.status != EncounterEntityStatus.Alive; }
	}

	public bool GroupDestroyed {
		get { return this.encounterGroup != null ? this.encounterGroup.IsDestroyed : !this.groupAlive; }
	}

	public bool GroupDeactivated {
		get { return this.encounterGroup != null ? this.encounterGroup.Leader.EncounterMode == EncounterMode.Retreat : this.groupDeactivated; }
	}

	public bool IsResurrected {
		get { return false; }
	}

	public bool IsCaptured {
		get { return false; }
	}
}
