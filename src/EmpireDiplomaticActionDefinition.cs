using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The definition of an action of a major empire toward a minor faction, which the minor diplomacy
/// window offers: its costs, whether it may be taken more than once, and whether the window closes
/// as it is taken. No action may be taken toward a minor faction that an empire has assimilated:
/// the window discards it.
/// </summary>
public abstract class EmpireDiplomaticActionDefinition : EmpireActionDefinition {
	[XmlAttribute]
	public bool MultipleTimes { get; set; }

	[XmlAttribute]
	public bool HidePanelOnClick { get; set; }

	public bool CanBeExecutedMultipleTimes(EntityActionContext context) {
		return this.MultipleTimes;
	}

	/// <summary>What the action's description tells of: the other empire's name.</summary>
	public object GetAdditionalInfo(Empire empire, Empire otherEmpire) {
		return otherEmpire.LocalizedName;
	}

	public ICost[] GetAllCosts(MinorEmpire minorEmpire) {
		return this.Costs ?? new ICost[0];
	}

	public override bool CanBeExecuted(IEntityActionInitiator initiator, EntityActionContext context, List<FailureInfo> failureInfos = null, ICostResolutionContext costContext = null) {
		MinorEmpire minorEmpire = ((EntityActionContext_IGameEntity)context).IGameEntity as MinorEmpire;
		if (minorEmpire == null || minorEmpire.AssimilatingEmpire != null) {
			FailureInfo.Add(FailureFlags.Discard, failureInfos);
			return false;
		}
		return base.CanBeExecuted(initiator, context, failureInfos, costContext);
	}
}
