using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// An empire assimilates a minor faction: it pays the action's costs and takes the descriptor of
/// the assimilation; the faction is the empire's, and no empire deals with it any more.
/// </summary>
public class AssimilateEmpireAction : EmpireAction {
	public AssimilateEmpireAction(ulong entityActionID, EmpireActionDefinition definition, Empire empire, EntityActionContext context) : base(entityActionID, definition, empire, context) {
	}

	protected override void ClientInitialize() {
		base.ClientInitialize();
		AssimilateEmpireActionDefinition definition = (AssimilateEmpireActionDefinition)this.Definition;
		MinorEmpire minorEmpire = (MinorEmpire)((EntityActionContext_IGameEntity)this.Context).IGameEntity;
		foreach (ICost cost in definition.GetAllCosts(minorEmpire)) {
			this.Empire.GetAgency<DepartmentOfTheTreasury>().TryTransferResources(this.Empire.SimulationObject, cost.ResourceName, -cost.Value);
		}
		minorEmpire.AssimilatingEmpire = this.Empire;
		this.Empire.AddDescriptor(Databases.GetDatabase<SimulationDescriptor>().GetValue(definition.AssimilationDescriptor), false);
		this.Empire.Refresh(false);
	}
}
