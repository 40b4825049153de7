/*
 * Fleet action toggle whose entity action is the player's empire local action on the fleet's
 * current node. After the base refresh, if that action is in its Main state, the toggle is enabled
 * only when the fleet qualifies as a contender of the initiated action.
 */
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;

public class EmpireLocalActionToggle : FleetActionToggle
{
	public StaticString EmpireLocalActionDefinitionName
	{
		get
		{
			// Reads the referenced local action name from the fleet action definition, which is
			// expected to be an initiate-empire-action definition.
			return (EntityActionDefinition as InitiateEmpireActionFleetActionDefinition).EmpireLocalActionReference;
		}
	}

	protected override void DoRefresh()
	{
		base.DoRefresh();
		EmpireLocalAction empireLocalAction = GetEntityAction() as EmpireLocalAction;
		// Actions that are missing or not in the Main state keep whatever enable state the base
		// refresh set.
		if (empireLocalAction != null && empireLocalAction.State == EntityActionState.Main)
		{
			this.fleetActionItem.SetEnable(CanFleetParticipate(empireLocalAction));
		}
	}

	protected override EntityAction GetEntityAction()
	{
		GameNode nodeInfo = Fleet.GetGameNode();
		DepartmentOfLabour agency = PlayerEmpire.GetAgency<DepartmentOfLabour>();
		return agency.GetEmpireLocalActionOnNode(nodeInfo);
	}

	protected bool CanFleetParticipate(EmpireLocalAction empireLocalAction)
	{
		Gui.AssertNotNull(empireLocalAction);
		return empireLocalAction.Context_InitiatedAction.InitiateActionDefinition.CheckContender(Fleet);
	}
}
