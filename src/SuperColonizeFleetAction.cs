/// <summary>
/// A fleet colonizes the whole star system where it is, through its empire's colonization order;
/// the empire's next free super colonization waits the definition's period.
/// </summary>
public class SuperColonizeFleetAction : FleetAction {
	public SuperColonizeFleetAction(ulong entityActionID, EntityActionDefinition definition, Fleet fleet, EntityActionContext context) : base(entityActionID, definition, fleet, context) {
	}

	protected override void ClientInitialize() {
		base.ClientInitialize();
		this.Fleet.Empire.PlayerControllers.Server.PostOrder(new OrderColonizeStarSystem(this.FleetEmpireIndex, this.Fleet.StarSystemNode));
		this.Fleet.Empire.SetPropertyBaseValue(SimulationProperties.Empire.TurnsBeforeNextFreeSuperColonization, ((SuperColonizeFleetActionDefinition)this.Definition).FreeSuperColonizationPeriod);
		this.Fleet.Empire.Refresh(false);
	}
}
