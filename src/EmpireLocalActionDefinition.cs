using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// The definition of an empire's action on a game node, which a fleet initiates there: the
/// alterations that the fleets taking part get while they stay.
/// </summary>
public abstract class EmpireLocalActionDefinition : EmpireActionDefinition {
	[XmlElement("FleetEntityAlteration")]
	public EntityAlterationListDefinition[] FleetEntityAlterations { get; set; }

	/// <summary>
	/// The context of the action that a fleet initiates on a node: the node, the fleet action's
	/// definition and the fleet's privateering; null when the target is not a node.
	/// </summary>
	public override EntityActionContext BuildEntityActionContext(IEntityActionInitiator initiator, params object[] parameters) {
		GameNode gameNode = parameters[0] as GameNode;
		InitiateEmpireActionFleetActionDefinition initiateActionDefinition = parameters[1] as InitiateEmpireActionFleetActionDefinition;
		Fleet fleet = parameters[2] as Fleet;
		return gameNode != null && initiateActionDefinition != null && fleet != null ? new EntityActionContext_InitiatedAction(gameNode, initiateActionDefinition, fleet.IsPrivateering) : null;
	}

	/// <summary>
	/// The empire can execute it on a node where it has no such action yet, when a fleet of its own
	/// that takes part is docked there.
	/// </summary>
	public override bool CanBeExecuted(IEntityActionInitiator initiator, EntityActionContext context, List<FailureInfo> failureInfos = null, ICostResolutionContext costContext = null) {
		if (!base.CanBeExecuted(initiator, context, failureInfos, costContext)) {
			return false;
		}
		EntityActionContext_InitiatedAction initiatedAction = (EntityActionContext_InitiatedAction)context;
		Empire empire = Game.GetGame().Empires[initiator.EmpireIndex];
		if (empire.GetAgency<DepartmentOfLabour>().GetEmpireLocalActionOnNode(initiatedAction.GameNode) != null) {
			FailureInfo.Add(FailureFlags.EntityActionAlreadyInProgress, failureInfos);
			return false;
		}
		if (!initiatedAction.GameNode.DockedEntities.Any(fleet => fleet.Empire == empire && !fleet.Destroyed && !fleet.IsEmpty && fleet.IsPrivateering == initiatedAction.IsPrivateering && initiatedAction.InitiateActionDefinition.CheckContender(fleet))) {
			FailureInfo.Add(FailureFlags.FleetNotInOrbit, failureInfos);
			return false;
		}
		return true;
	}
}
