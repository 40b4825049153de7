using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// The definition of the fleet action that colonizes a whole star system at once: the star system
/// where the fleet is, which no empire holds. A super colonization is free once the turns that the
/// last one made the empire wait have passed; the next waits the definition's period.
/// </summary>
public class SuperColonizeFleetActionDefinition : EntityActionDefinition {
	[XmlAttribute]
	public int FreeSuperColonizationPeriod { get; set; }

	public override bool CanBeExecuted(IEntityActionInitiator initiator, EntityActionContext context, List<FailureInfo> failureInfos = null, ICostResolutionContext costContext = null) {
		Fleet fleet = (Fleet)initiator;
		if (fleet.Empire.GetPropertyValue(SimulationProperties.Empire.TurnsBeforeNextFreeSuperColonization) > 0f) {
			FailureInfo.Add(FailureFlags.SuperColonizationNotFreeYet, failureInfos);
			return false;
		}
		if (Services.GetService<IColonizedStarSystemRepositoryService>().GetValues().Any(colony => colony.Node == fleet.StarSystemNode)) {
			FailureInfo.Add(FailureFlags.StarSystemAlreadyColonized, failureInfos);
			return false;
		}
		return base.CanBeExecuted(initiator, context, failureInfos, costContext);
	}
}
