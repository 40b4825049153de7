/// <summary>
/// An entity action that a fleet initiates.
/// </summary>
public abstract class FleetAction : EntityAction {
	protected FleetAction(ulong entityActionID, EntityActionDefinition definition, Fleet fleet, EntityActionContext context) : base(entityActionID, definition, fleet, context) {
	}

	protected FleetAction() {
	}

	public Fleet Fleet {
		get { return this.Initiator as Fleet; }
	}

	public int FleetEmpireIndex {
		get { return this.Fleet.EmpireIndex; }
	}
}
